/*
 * Wraps every Animator found under a GameObject so they can be paused, played or stopped together,
 * all using one remembered state name that starts as DEFAULT_CLIP_NAME.
 */
using System.Linq;
using UnityEngine;

public class AnimationObject {
	public const string DEFAULT_CLIP_NAME = "Default";
	
	GameObject refer;
	Animator[] animators;
	string clipName;
	
	public AnimationObject(GameObject go) {
		refer = go;
		if (refer != null) Init();
	}
	
	void Init() {
		animators = refer.GetComponentsInChildren<Animator>();
		clipName = DEFAULT_CLIP_NAME;
	}
	
	public void Pause() {
		foreach(var ani in animators.Where(ani=> ani != null)) {
			ani.enabled = false;
		}
	}
	
	public void Play() {
		foreach(var ani in animators.Where(ani=> ani != null)) {
			if (!ani.enabled) ani.enabled = true;
			// Zero transition time on layer 0 at normalized time 0 jumps straight to the start of
			// the state.
			ani.CrossFade(clipName, 0, 0, 0);
		}
	}
	
	public void Play(string clip) {
		clipName = clip;
		foreach(var ani in animators.Where(ani=> ani != null)) {
			if (!ani.enabled) ani.enabled = true;
			ani.CrossFade(clipName, 0, 0, 0);
		}
	}
	
	public void Stop() {
		foreach(var ani in animators.Where(ani=> ani != null)) {
			// Queues a jump back to the state's start before the animator is disabled.
			ani.CrossFade(clipName, 0, 0, 0);
			if (ani.enabled) ani.enabled = false;
		}
	}
}
