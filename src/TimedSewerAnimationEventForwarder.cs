/*
 * Exposes two audio sources set in the inspector and two parameterless events, ExitParticles and
 * EnterParticles. The protected raise methods fire these events to any subscribers, but nothing in
 * this class calls those methods.
 */
using MiveRix;
using UnityEngine;
using PathologicalGames;

public class TimedSewerAnimationEventForwarder : MonoBehaviour {

	[SerializeField]
	private AudioSource _shakeSoundSource;

	[SerializeField]
	private AudioSource _appearSoundSource;
	public event System.Action ExitParticles;
	public event System.Action EnterParticles;



	public AudioSource ShakeSoundSource
	{
		get { return _shakeSoundSource; }
	}
	public AudioSource AppearSoundSource
	{
		get { return _appearSoundSource; }
	}
	protected virtual void OnExitParticles()
	{
		System.Action handler = ExitParticles;
		if (handler != null) handler();
	}
	protected virtual void OnEnterParticles()
	{
		System.Action handler = EnterParticles;
		if (handler != null) handler();
	}
}
