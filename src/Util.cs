/*
 * Static helpers for the game. They cover non-repeating random picks, resource audio loading and
 * one-shot playback, and an ease-in-out interpolation. They also handle first-letter
 * capitalization, shader swapping, voice playback chosen by gender, and sorting elapsed seconds
 * into time-range labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class Util 
{
	public static GameObject currentController;
	/// <summary>
	/// Holds the values getNoRepeatRandomInt has returned since the last reset. Every caller shares
	/// it, whatever range they pass.
	/// </summary>
	static List<int> list = null;

	public static int getNoRepeatRandomInt(int values, bool restart = false) {
		if(list == null || restart) {
			list = new List<int>(); 
		}

		// The loop makes values+1 random draws, then steps index upward by one. After values*2+1
		// tries it stops and accepts a repeat. For example, with values 3 and {0,2} used, random
		// draws or stepping reach 1.
		int index = 0;
		int i = -1;
		do {
			if(i < values) {
				index = Random.Range(0,values);
			} else {
				index = (++index) % values;
			}
			i++;
		} while(list.IndexOf(index) != -1 && i <= values * 2);
		list.Add(index);
		
		// When the list reaches values entries it empties, so the next round starts fresh.
		if(list.Count == values) {
			list.Clear();
		}

		return index;


	}



	public static AudioClip loadClip(string clipName) {
		AudioClip clip = Resources.Load<AudioClip>(clipName);
		return clip;
	}

	/**
	 * Metodo para aceleração e desaceleração entre dois valores. 
	 * Os valores da aceleração são pequenos, tendo que depois aumentar t para chegar exatamente ao target.
	 * */
	public static float movementWithAcceleration(float origin, float target, float t) {
		// Eases from origin to target with a 1.6 power curve in each half. For example, t 0.25
		// gives ta 0.5 and ua 0.5^1.6*0.5≈0.165. When t is exactly 0.5 or at least 1, both
		// branches are skipped and ua equals t. So t 1 returns target, and larger t overshoots it.
		float variation = (target - origin) ;
		float ta = t;
		float ua = ta;
		
		if(ta < 0.5f) {
			ta /= 0.5f;
			ua = Mathf.Pow(ta,1.6f);
			ua *= 0.5f;
		}
		else if(ta > 0.5f && ta < 1.0f){
			ta -= 0.5f;
			ta /= 0.5f;
			ua = 1 - Mathf.Pow(1 - ta, 1.6f);
			ua *= 0.5f;
			ua += 0.5f;
		}
		return origin + variation * ua;
	}

	/**
	 * Metodo para mudar a primeira letra de uma frase em maiuscula.
	 * Utilizado para definir nomes de prefabs ( codificados de forma diferente). 
	 * */
	public static string upperFirstLeter(string s) {
		// An empty string throws here, because a[0] does not exist.
		char[] a = s.ToCharArray();
		a[0] = char.ToUpperInvariant(a[0]);
		return new string(a);
	}


	/// <summary>
	/// Renderer.material hands each renderer its own material instance, so shared material assets
	/// keep their shader.
	/// </summary>
	public static void changeAllShaderType(GameObject gameObject, Shader shader) {
		foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>())
			r.material.shader = shader;
	}

	public static void playAutodestroySound(AudioClip clip, float volume=1.0f) {
		if(clip == null) {
			Debug.LogWarning("playAutodestroySound Null value");
			return;
		}

		GameObject obj = new GameObject("Autodestroy Sound");
		obj.AddComponent<AudioSource>();
		// DontDestroyOnLoad keeps the sound across scene loads. DestroyAfterTime then removes the
		// object once the clip length has passed.
		Object.DontDestroyOnLoad(obj);
		obj.audio.clip = clip;
		obj.audio.volume = volume;
		obj.audio.Play();
		DestroyAfterTime autoDestroy = obj.AddComponent<DestroyAfterTime>();
		autoDestroy.time = clip.length;
	}

	public static AudioClip PlayGenderVoice(EGender gender, string maleCode, string femaleCode, int priority = 0) {
		if(gender == EGender.girl) {
			return UtilSound.PlayVoice(femaleCode, priority);
		}
		
		return UtilSound.PlayVoice(maleCode, priority);
	}

	/// <summary>
	/// Each bound is included in the upper range. For example, 45 seconds gives 0:30-1:00, and 120
	/// or more gives &gt;2:00.
	/// </summary>
	public static string getTimeRange(float time) {
		if(time < 30f) {
			return (time<15f)?"0:00-0:15":"0:15-0:30";
		}
		if(time < 90f) {
			return (time<60f)?"0:30-1:00":"1:00-1:30";
		}
		return (time<120f)?"1:30-2:00":">2:00";
		
	}
	
}
