/*
 * Pauses or resumes every listed particle system on game_pause, reading the flag from the
 * PauseEvent.
 */
using UnityEngine;
using com.ootii.Messages;

public class ParticlePauseController : OnPauseTrigger {

	public ParticleSystem[] Particles;

	protected override void OnPause (IMessage e)
	{
		var isPaused = ((PauseEvent)e).isPaused;
		for (int i = 0; i < Particles.Length; i++)
		{
			if(isPaused)
			{
				Particles[i].Pause();
			}
			else
			{
				Particles[i].Play();
			}
		}
	}
}
