// Stand-in for the engine's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter, Projector): nothing is drawn,
// they keep enabled, visibility and materials.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		// Visibility and the material copy belong to this instance id, so a copy made by Instantiate starts unseen and shared.
		int visibleFor, instancedFor;
		Material[] mats;

		public bool isVisible { get { return visibleFor != 0 && visibleFor == GetInstanceID(); } }
		internal void SetVisible(bool v) { visibleFor = v ? GetInstanceID() : 0; }

		public Material[] sharedMaterials
		{
			get { if (mats == null || mats.Length == 0) mats = new[] { new Material() }; return mats; }
			set { mats = value; }
		}

		// Like the engine, the first read gives this renderer its own copy of the material.
		public Material material
		{
			get
			{
				var m = sharedMaterials;
				if (instancedFor != GetInstanceID())
				{
					m = (Material[])m.Clone();
					if (m[0] != null) m[0] = new Material(m[0]);
					mats = m;
					instancedFor = GetInstanceID();
				}
				return m[0];
			}
			set { mats = new[] { value }; instancedFor = GetInstanceID(); }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class MeshFilter : Component { }

	public class Projector : Behaviour
	{
		public float fieldOfView = 60f;
		public int ignoreLayers;
	}
}
