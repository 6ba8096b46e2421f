/*
 * Holds the last woken instance in s_Instance and plays the positive or negative button clip
 * through one shared source with PlayOneShot, so sounds can overlap.
 */
using UnityEngine;

/// <summary>
/// Plays the generic button sounds.
/// </summary>
public class UIAudioManager : MonoBehaviour
{
	public static UIAudioManager s_Instance;

	[SerializeField]
	private AudioSource m_audioSource;
	[SerializeField]
	private AudioClip m_positiveButtonSound;
	[SerializeField]
	private AudioClip m_negativeButtonSound;

	private void Awake()
	{
		s_Instance = this;
	}

	public void PlayGenericPositiveButtonSound()
	{
		m_audioSource.PlayOneShot( m_positiveButtonSound );
	}

	public void PlayGenericNegativeButtonSound()
	{
		m_audioSource.PlayOneShot( m_negativeButtonSound );
	}
}
