/*
 * Wraps a QualityManager.Quality so a raw quality can be tested against it with == and !=.
 */
using UnityEngine;

// Quality name compared with QualityManager.CurrentQuality in LowBuildingCollision; Fast is Low.
public struct QualityType
{
	public static readonly QualityType Fast = new QualityType(QualityManager.Quality.Low);

	private QualityManager.Quality quality;

	private QualityType(QualityManager.Quality q)
	{
		quality = q;
	}

	public static bool operator ==(QualityManager.Quality a, QualityType b)
	{
		return a == b.quality;
	}

	public static bool operator !=(QualityManager.Quality a, QualityType b)
	{
		return a != b.quality;
	}

	public override bool Equals(object o)
	{
		// Only another QualityType can be equal here; a bare Quality passed to Equals gives false,
		// unlike ==.
		return o is QualityType && ((QualityType)o).quality == quality;
	}

	public override int GetHashCode()
	{
		return (int)quality;
	}
}
