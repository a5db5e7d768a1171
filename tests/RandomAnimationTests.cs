/*
 * Checks that the random animation launcher picks its configured states by weight and waits a
 * random time between plays. Run builds an inactive object with an animator holding Idle and one
 * short clip per state, then activates it and simulates 2000 frames. RecordingLauncher logs every
 * StartAnimation call with its time. The assertions check which states were chosen, the spacing
 * between plays, and the cases with no states or all-zero weights.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RandomAnimationTests : EngineTest
{
    /// <summary>
    /// Clip length of every launched state, which the wait between plays must exceed.
    /// </summary>
    private const float c_clipLength = 0.25f;

    private class RecordingLauncher : RandomAnimationLauncher
    {
        public readonly List<KeyValuePair<string, float>> m_plays = new List<KeyValuePair<string, float>>();

        protected override void StartAnimation(string animName)
        {
            m_plays.Add(new KeyValuePair<string, float>(animName, Time.time));
            // Records first, then lets the base launcher start the state.
            base.StartAnimation(animName);
        }
    }

    private static RecordingLauncher Run(params AnimProbStateInfo[] states)
    {
        var gameObject = new GameObject("Idler");
        // Configured while inactive so the launcher reads these settings when activation starts
        // it.
        gameObject.SetActive(false);
        var animator = gameObject.AddComponent<Animator>();
        animator.AddState("Idle", 1f);
        foreach (AnimProbStateInfo state in states)
            animator.AddState(state.m_stateName, c_clipLength);
        var launcher = gameObject.AddComponent<RecordingLauncher>();
        launcher.m_repeatSecondsMin = 0.5f;
        launcher.m_repeatSecondsMax = 1f;
        launcher.m_statesToLaunch = states;
        gameObject.SetActive(true);
        Engine.Frames(2000);
        return launcher;
    }

    private static AnimProbStateInfo State(string name, int weight)
    {
        return new AnimProbStateInfo { m_stateName = name, m_stateProbailityWeight = weight };
    }

    [Fact]
    public void StatesPlayByWeightAfterARandomWaitPastTheClip()
    {
        // B has weight zero beside nonzero weights, so it never plays.
        List<KeyValuePair<string, float>> plays = Run(State("A", 2), State("B", 0), State("C", 3)).m_plays;

        Assert.Equal(new[] { "A", "C" }, plays.Select(p => p.Key).Distinct().OrderBy(n => n));
        float[] gaps = plays.Zip(plays.Skip(1), (a, b) => b.Value - a.Value).ToArray();
        // Each gap is the clip length plus a wait between 0.5 and 1 second, with up to three frame
        // steps of slack; for example, a 0.7 s wait puts the next play about 0.95 s after the
        // last.
        Assert.All(gaps, gap => Assert.InRange(gap, c_clipLength + 0.5f, c_clipLength + 1f + 3 * Engine.c_frameStep));
        // A spread above 0.3 s shows that the wait varies rather than being fixed.
        Assert.True(gaps.Max() - gaps.Min() > 0.3f);
    }

    [Fact]
    public void ZeroWeightsChooseEvenlyAndNoStatesReplayTheDefault()
    {
        // When all weights are zero, every state can be chosen.
        Assert.Equal(new[] { "A", "B" }, Run(State("A", 0), State("B", 0)).m_plays.Select(p => p.Key).Distinct().OrderBy(n => n));

        RecordingLauncher launcher = Run();
        // With no states, StartAnimation is still called, with a null name, and the animator stays
        // in Idle.
        Assert.All(launcher.m_plays, p => Assert.Null(p.Key));
        Assert.NotEmpty(launcher.m_plays);
        Assert.Equal(Animator.StringToHash("Idle"), launcher.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).shortNameHash);
    }
}
