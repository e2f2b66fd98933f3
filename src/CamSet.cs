// One HeliCamera preset: distance and height behind the target, field of view, and the z
// position of the looking point.
public class CamSet
{
	public float distance;
	public float height;
	public float FOV;
	public float Zpos;
}
