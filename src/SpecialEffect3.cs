/*
 * Scene-wide singleton that spawns particle effect prefabs at a position or under a parent and
 * destroys each copy after its start lifetime. The Instance getter finds the component on first
 * use, logging an error when none or several exist.
 */
using UnityEngine;

public class SpecialEffect3 : MonoBehaviour
{
	private static SpecialEffect3 _instance;
	
	public static SpecialEffect3 Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<SpecialEffect3>();
				// With several present, the one found first is still returned after the error.
				if (FindObjectsOfType(typeof(SpecialEffect3)).Length > 1)
				{
					Debug.LogError("SpecialEffect more than one");
					return _instance;
				}

				if (_instance == null)
				{
					Debug.LogError("No SptcialEffects in the scene");
				}
				return _instance;
			}
			return _instance;
		}
	}

	public ParticleSystem[] effects;

	public void Explosion(Vector3 pos)
	{
		for (int i = 0; i < effects.Length; i ++)
		{
			Myinstantiate(effects[i], pos);
		}
	}
	
	public void Explosion(Vector3 pos, ParticleSystem particle)
	{
		Myinstantiate(particle, pos);
	}
	
	public void Explosion(Transform parent, ParticleSystem particle)
	{
		Myinstantiate(particle, parent);
	}
	
	private ParticleSystem Myinstantiate(ParticleSystem prefab, Vector3 pos)
	{
		var e = Instantiate(prefab, pos, Quaternion.identity);
		// The destroy delay is the main module's start lifetime multiplier, in seconds.
		Destroy(e.gameObject, e.main.startLifetimeMultiplier);
		return e;
	}
	
	private ParticleSystem Myinstantiate(ParticleSystem prefab, Transform parent)
	{
		var e = Instantiate(prefab, parent, false);
		Destroy(e.gameObject, e.main.startLifetimeMultiplier);
		return e;
	}
}
