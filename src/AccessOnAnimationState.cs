/*
 * Fires OnEvent when the Animation component's clip is animationClip and its playing state flips:
 * on a start if ifStart is set, on a stop if ifStop is set. Start records the initial state so
 * that the first frame does not count as a change.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AccessOnAnimationState : AccessEventHandler {
	
	public AnimationClip animationClip;
	public bool ifStart;
	public bool ifStop;
		
	private bool _lastPlayingState;
	private Animation _animation;
	
	private void Start() {
		_animation = animation;
		_lastPlayingState = _animation.clip == animationClip && _animation.isPlaying;
	}
	
	private void Update() {
		if(_animation.clip == animationClip && _animation.isPlaying != _lastPlayingState) {
			if(ifStart && _animation.isPlaying) {
				OnEvent();
			} else if(ifStop && !_animation.isPlaying) {
				OnEvent();
			}
			_lastPlayingState = _animation.isPlaying;
		}
	}
}
