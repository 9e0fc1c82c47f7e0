using UnityEngine;

/// <summary>
/// Scales the particle systems on this object and its children.
/// </summary>
public class ParticleScaler : MonoBehaviour
{
	/// <summary>
	/// Multiplies start size and start speed, so calling it twice scales twice.
	/// </summary>
	public void ApplyScale(float scale)
	{
		foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
		{
			particle.startSize *= scale;
			particle.startSpeed *= scale;
		}
	}
}
