/*
 * Plays Animator states on a random schedule. Once the current clip's length has elapsed, it waits
 * a random delay between m_repeatSecondsMin and m_repeatSecondsMax, then starts a state picked by
 * weight from m_statesToLaunch, or the captured default state if that list is empty. Update drives
 * the cycle through shared fields: AddEvent records when the current clip ends,
 * OnAnimationFinished schedules the next start, and PlayNextAnimation starts a state and clears
 * m_eventAdded so the new clip's end gets recorded. A zero in m_curClipEndTime or
 * m_nextTimeAnimation means that step is idle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class AnimProbStateInfo
{
	public string m_stateName;
	/// <summary>
	/// Relative weight. A state with weight 0 is never picked while the weights sum to more than 0,
	/// and if all weights are 0 the pick is uniform.
	/// </summary>
	public int m_stateProbailityWeight;
}

public class RandomAnimationLauncher : MonoBehaviour 
{


	//public
	public float m_repeatSecondsMin;
	public float m_repeatSecondsMax;
	[SerializeField]
	public AnimProbStateInfo[] m_statesToLaunch;

	//private
	private Animator m_animator;
	private float m_nextTimeAnimation;
	private bool m_eventAdded;
	/// <summary>
	/// The hash of the state playing when clip info first appears; 0 means it has not been captured
	/// yet.
	/// </summary>
	private int m_defultAnimNameHash;

	private float m_curClipEndTime;

	void Awake () 
	{
		m_animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Capture is retried every frame until the animator reports a clip on layer 0.
		if (m_defultAnimNameHash == 0)
		{
			AnimatorClipInfo[] info = m_animator.GetCurrentAnimatorClipInfo (0);
			if (info.Length > 0)
			{
				AnimatorStateInfo stateInfo = m_animator.GetCurrentAnimatorStateInfo (0);
				m_defultAnimNameHash = stateInfo.shortNameHash;
			}

		}


		if (!m_eventAdded)
			AddEvent();


		if (m_curClipEndTime > 0 && Time.time >= m_curClipEndTime)
			OnAnimationFinished();


		if (m_nextTimeAnimation > 0 && Time.time >= m_nextTimeAnimation)
		{
			PlayNextAnimation();
			m_nextTimeAnimation = 0;
		}

	}

	/// <summary>
	/// Returns true if any event on the clip calls the named function.
	/// </summary>
	private static bool HasEvent(AnimationClip clip, string functionName)
	{
		
		foreach (AnimationEvent ev in clip.events)
		{
			if (ev.functionName == functionName)
				return true;
		}

		return false;
	}

	private void AddEvent()
	{
		AnimatorClipInfo[] info = m_animator.GetCurrentAnimatorClipInfo (0);
		if (info.Length > 0)
		{
			AnimatorClipInfo clipInfo = info[0];
			AnimationClip clip = clipInfo.clip;
			// The end time is the clip length in seconds from now; for example, a 2 s clip seen at
			// time 10 ends at 12.
			m_curClipEndTime = Time.time + clip.length;
			m_eventAdded = true;
		}
	}

	protected virtual void StartAnimation(string animName)
	{
		// null selects the captured default state. Layer -1 plays the first state with that name
		// or hash, and time 0 starts it from the beginning.
		if (animName == null)
			m_animator.Play(m_defultAnimNameHash, -1, 0);
		else m_animator.Play(animName, -1, 0);

		m_eventAdded = false;
	}

	protected void PlayNextAnimation()
	{
		if (m_statesToLaunch == null || m_statesToLaunch.Length == 0)
		{
			StartAnimation(null);
		}
		else
		{
			int probSum = 0;
			foreach (var state in m_statesToLaunch)
			{
				probSum += state.m_stateProbailityWeight;
			}

			int chosenAnimId = 0;
			if (probSum == 0)
			{
				chosenAnimId = UnityEngine.Random.Range(0, m_statesToLaunch.Length);
			}
			else
			{
				// Example with weights 3, 0 and 2: probSum is 5 and random_num is 0 to 4. Values 0
				// to 2 pick index 0, the zero weight is skipped, and 3 to 4 pick index 2.
				int random_num = UnityEngine.Random.Range(0, probSum);
				int nextLaunchWeight = 0;
				for (int i = 0; i < m_statesToLaunch.Length; i++)
				{
					if (m_statesToLaunch[i].m_stateProbailityWeight == 0)
						continue;
					if (random_num >= nextLaunchWeight && random_num < nextLaunchWeight + m_statesToLaunch[i].m_stateProbailityWeight)
					{
						chosenAnimId = i;
						break;
					}
					nextLaunchWeight += m_statesToLaunch[i].m_stateProbailityWeight;
				}
			}
			StartAnimation(m_statesToLaunch[chosenAnimId].m_stateName);
		}
	}

	public void OnAnimationFinished()
	{
		m_curClipEndTime = 0;
		// The float Random.Range includes both bounds, so min 2 and max 5 gives any delay from 2
		// to 5 seconds.
		float nextTimeAnimationDelta = UnityEngine.Random.Range(m_repeatSecondsMin, m_repeatSecondsMax);
		m_nextTimeAnimation = Time.time + nextTimeAnimationDelta;
	}
}
