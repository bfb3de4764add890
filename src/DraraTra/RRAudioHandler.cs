using UnityEngine;

namespace DraraTra
{
	/// <summary>
	/// Plays the audio actions of the UI: the AudioElement of the action's AudioSourceType, through its
	/// AudioWrapper and AudioLogic. The play id is kept in the wrapper for the other actions.
	/// </summary>
	public class RRAudioHandler : MonoBehaviour
	{
		public AudioElement[] audioElements;

		public void OnAudioAction(RRAudioAction audioAction)
		{
			foreach (AudioElement element in audioElements)
			{
				if (element.sourceTipe != audioAction.SourceType || element.dontPlay)
					continue;

				if (element.wrapper == null)
					element.wrapper = new AudioWrapper(element.audioClip, element.loop, element.fadeInTime);
				AudioWrapper wrapper = element.wrapper;
				// A negative value asks for the element's own volume or fade time.
				bool ownValue = audioAction.Value < 0f;

				if (audioAction.ActionType == AudioActionType.Play)
				{
					ClipAudio clipAudio = wrapper.getClipAudio();
					clipAudio.clipName = element.name;
					clipAudio.audioSet.channel = element.music ? Channel.Music : Channel.Fx;
					clipAudio.audioSet.volume = element.volume;
					wrapper.IdClip = AudioLogic.Play(clipAudio, wrapper.FadeTime, wrapper.Loop);
					continue;
				}

				// The other actions act on the sound this element is playing, if any.
				if (!AudioLogic.IsPlaying(wrapper.IdClip))
					continue;
				switch (audioAction.ActionType)
				{
				case AudioActionType.Pause:
					AudioLogic.Pause(wrapper.IdClip);
					break;
				case AudioActionType.UnPause:
					AudioLogic.UnPause(wrapper.IdClip);
					break;
				case AudioActionType.Stop:
					AudioLogic.Stop(wrapper.IdClip);
					break;
				case AudioActionType.FadeOut:
					AudioLogic.Stop(wrapper.IdClip, ownValue ? element.fadeOutTime : audioAction.Value);
					break;
				case AudioActionType.FadeIn:
					AudioLogic.FadeVolume(wrapper.IdClip, element.volume, ownValue ? element.fadeInTime : audioAction.Value);
					break;
				case AudioActionType.ModifyVolume:
					AudioLogic.SetPlayingVolume(wrapper.IdClip, ownValue ? element.volume : audioAction.Value);
					break;
				}
			}
		}
	}
}
