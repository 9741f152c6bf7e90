// The pieces Unity or another program calls, run through the stand-ins.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DG.Tweening;
using EpicToonFX;
using GoogleMobileAds.Android;
using GoogleMobileAds.Api;
using Spine;
using Spine.Unity;
using Spine.Unity.Playables;
using Umeng;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;
using static DG.Tweening.DOTweenCYInstruction;

public class PieceTests
{
    /// <summary>
    /// Takes every line Host outputs while a test runs, so that output stays with this test
    /// instance.
    /// </summary>
    readonly List<string> log = new List<string>();

    public PieceTests()
    {
        // xUnit builds a new instance for each Fact, so this reset runs before every test and Host
        // state from one test does not reach the next.
        Host.Reset();
        Host.Output = log.Add;
    }

    [Fact]
    public void LightFadesOutPitchIsRandomizedObjectRotates()
    {
        GameObject go = new GameObject("fx");
        go.AddComponent<Light>().intensity = 2;
        go.AddComponent<ETFXLightFade>().life = 0.5f;
        go.AddComponent<AudioSource>().pitch = 2;
        go.AddComponent<ETFXPitchRandomizer>();
        ETFXRotation rotation = go.AddComponent<ETFXRotation>();
        rotation.rotateVector = new Vector3(0, 0, 90);

        // A quarter second into the 0.5 s life the test expects intensity 2 × (1 − 0.25 / 0.5) = 1
        // and a z angle of 90 × 0.25 = 22.5 degrees, so both the fade and the rotation are
        // expected to be linear in time.
        Host.Wait(0.25f);
        Assert.Equal(1f, go.GetComponent<Light>().intensity, 2);
        float pitch = go.GetComponent<AudioSource>().pitch;
        // The range is 2 ± 10 %, around the pitch the source had before the randomizer ran.
        Assert.InRange(pitch, 1.8f, 2.2f);
        Assert.Equal(22.5f, go.transform.eulerAngles.z, 2);

        Host.Wait(0.25f);
        // At 0.5 s the life is used up; one more Step lets the Light's removal take effect before
        // GetComponent is asked.
        Host.Step();
        Assert.Null(go.GetComponent<Light>());
        // Unity's overloaded == reports a destroyed object as null, so false here shows that only
        // the Light was removed, not the GameObject.
        Assert.False(go == null);
        // The pitch matches the value after the first wait, so it is randomized once and not again
        // on later frames.
        Assert.Equal(pitch, go.GetComponent<AudioSource>().pitch);
    }

    [Fact]
    public void TextSpacingMovesGlyphsBySpacingTimesIndexInLine()
    {
        GameObject go = new GameObject("label");
        go.AddComponent<Text>().text = "ab\ncd";
        go.AddComponent<TextSpacing>()._textSpacing = 2;
        VertexHelper vh = new VertexHelper();
        // Five quads for the five characters of "ab\ncd", the newline included, with quad g placed
        // at x = g × 10 so any shift can be read off directly.
        for (int glyph = 0; glyph < 5; glyph++)
        {
            for (int corner = 0; corner < 4; corner++)
                vh.AddVert(new Vector3(glyph * 10, corner, 0), new Color32(), Vector4.zero);
            vh.AddTriangle(glyph * 4, glyph * 4 + 1, glyph * 4 + 2);
            vh.AddTriangle(glyph * 4 + 2, glyph * 4 + 3, glyph * 4);
        }

        go.GetComponent<TextSpacing>().ModifyMesh(vh);

        // Spacing × index in line: a, b and the newline are indexes 0, 1 and 2 of the first line
        // (0, 2, 4), then c and d restart at 0 and 1 (0, 2).
        float[] moved = { 0, 2, 4, 0, 2 };
        UIVertex v = new UIVertex();
        for (int i = 0; i < 20; i++)
        {
            vh.PopulateUIVertex(ref v, i);
            // Vertex i belongs to glyph i / 4; for i = 13 (glyph 3, the c) the expected x is 30 +
            // 0.
            Assert.Equal(i / 4 * 10 + moved[i / 4], v.position.x);
        }
    }

    [Fact]
    public void AudioStreamReadsOnFromItsPosition()
    {
        LeanAudioStream stream = new LeanAudioStream(new float[] { 1, 2, 3, 4, 5 });
        float[] data = new float[2];
        // Each read fills the whole buffer from the current position and moves on by its length,
        // so the second read gives samples 3 and 4.
        stream.OnAudioRead(data);
        stream.OnAudioRead(data);
        Assert.Equal(new float[] { 3, 4 }, data);
        // Position 1 points at the second sample; after two samples are read the position is 3.
        stream.OnAudioSetPosition(1);
        stream.OnAudioRead(data);
        Assert.Equal(new float[] { 2, 3 }, data);
        Assert.Equal(3, stream.position);
    }

    /// <summary>
    /// Coroutines need a MonoBehaviour to run on; this empty one only hosts StartCoroutine.
    /// </summary>
    class Runner : MonoBehaviour
    {
    }

    /// <summary>
    /// Each wait begins only after the previous one has resumed, and the frame of every resumption
    /// is recorded.
    /// </summary>
    static IEnumerator Waits(List<int> frames, Tween a, Tween b, Tween c, Tween d)
    {
        yield return new WaitForStart(a);
        frames.Add(Time.frameCount);
        yield return new WaitForPosition(a, 0.5f);
        frames.Add(Time.frameCount);
        yield return new WaitForCompletion(a);
        frames.Add(Time.frameCount);
        yield return new WaitForElapsedLoops(b, 1);
        frames.Add(Time.frameCount);
        yield return new WaitForRewind(c);
        frames.Add(Time.frameCount);
        yield return new WaitForKill(d);
        frames.Add(Time.frameCount);
    }

    [Fact]
    public void TweenWaitsResumeAtTheirFrame()
    {
        float x = 0;
        // All four tweens start together; c and d last 10 s, so in this test they end only through
        // Kill.
        Tween a = DOTween.To(() => x, value => x = value, 1, 1);
        Tween b = DOTween.To(() => x, value => x = value, 1, 2);
        Tween c = DOTween.To(() => x, value => x = value, 1, 10);
        Tween d = DOTween.To(() => x, value => x = value, 1, 10);
        List<int> frames = new List<int>();
        new GameObject("runner").AddComponent<Runner>().StartCoroutine(Waits(frames, a, b, c, d));

        // Read with 60 frames a second from frame 1: a starts at frame 2, reaches 0.5 s at 31 and
        // completes at 1 s (61), and b's first loop ends at 2 s (121).
        Host.Wait(2.5f);
        // c is never rewound, yet the wait on it resumes at 151, right after this Kill at 2.5 s,
        // so a kill is expected to end WaitForRewind as well.
        c.Kill();
        Host.Wait(0.5f);
        // d is killed at 3 s, which gives 181.
        d.Kill();
        // The extra Step lets the coroutine resume past the last kill before the frames are
        // compared.
        Host.Step();

        Assert.Equal(new[] { 2, 31, 61, 121, 151, 181 }, frames);
    }

    /// <summary>
    /// Both skeleton properties return null, so event raising is checked without any skeleton.
    /// </summary>
    class Handle : SpinePlayableHandleBase
    {
        public override SkeletonData SkeletonData
        {
            get { return null; }
        }

        public override Skeleton Skeleton
        {
            get { return null; }
        }
    }

    [Fact]
    public void SpineClipsCloneTemplateTracksMixInputsHandleRaisesEvents()
    {
        SpineAnimationStateClip clip = new SpineAnimationStateClip();
        clip.template.animationName = "idle";
        // CreatePlayable is expected to copy the template: the behaviour is a different object
        // that carries the template's field values.
        SpineAnimationStateBehaviour made = ((ScriptPlayable<SpineAnimationStateBehaviour>)clip.CreatePlayable(PlayableGraph.Create(), null)).GetBehaviour();
        Assert.NotSame(clip.template, made);
        Assert.Equal("idle", made.animationName);
        SpineSkeletonFlipClip flip = new SpineSkeletonFlipClip();
        flip.template.flipX = true;
        Assert.True(((ScriptPlayable<SpineSkeletonFlipBehaviour>)flip.CreatePlayable(PlayableGraph.Create(), null)).GetBehaviour().flipX);
        // Each mixer is expected to have exactly the input count passed in.
        Assert.Equal(3, new SpineAnimationStateTrack().CreateTrackMixer(PlayableGraph.Create(), null, 3).GetInputCount());
        Assert.Equal(2, new SpineSkeletonFlipTrack().CreateTrackMixer(PlayableGraph.Create(), null, 2).GetInputCount());

        Handle handle = new GameObject("spine").AddComponent<Handle>();
        List<string> raised = new List<string>();
        handle.AnimationEvents += e => raised.Add(e.Data.Name);
        // Capacity is 8 but only two events are added; the handler is expected to raise only the
        // added entries, in order.
        ExposedList<Spine.Event> buffer = new ExposedList<Spine.Event>(8);
        buffer.Add(new Spine.Event(0, new EventData("hit")));
        buffer.Add(new Spine.Event(0.5f, new EventData("step")));
        handle.HandleEvents(buffer);
        // A null buffer raises nothing and does not throw.
        handle.HandleEvents(null);
        Assert.Equal(new[] { "hit", "step" }, raised);
    }

    [Fact]
    public void UmengJsonArrayIndexesPrintsSerializesRemoves()
    {
        JSONArray array = new JSONArray();
        array.Add(1);
        array.Add("a");
        // Index 7 is out of range; setting its value is expected to append at the end rather than
        // pad up to 7, so the value lands at index 2 and Count is 3.
        array[7].Value = "late";
        Assert.Equal(3, array.Count);
        Assert.Equal("late", array[2].Value);
        Assert.Equal("[ 1, \"a\", \"late\" ]", array.ToString());

        // Removing an index past the end returns null and leaves the array as it is.
        Assert.Null(array.Remove(5));
        JSONNode removed = array.Remove(2);
        Assert.Equal("late", removed.Value);
        MemoryStream bytes = new MemoryStream();
        array.Serialize(new BinaryWriter(bytes));
        // The two-element array left after the removal is serialized and compared byte for byte.
        Assert.Equal(new byte[] { 1, 2, 0, 0, 0, 4, 1, 0, 0, 0, 3, 1, (byte)'a' }, bytes.ToArray());
        // Remove with a node finds that node by reference and drops it, leaving only "a".
        array.Remove(array[0]);
        Assert.Equal("[ \"a\" ]", array.ToString());
    }

    [Fact]
    public void AdLoaderFailureReachesHandlerWithMessage()
    {
        // Null is passed to the constructor; the failure path checked here is expected to work
        // without it.
        AdLoaderClient client = new AdLoaderClient(null);
        object sender = null;
        string message = null;
        client.OnAdFailedToLoad += (s, args) =>
        {
            sender = s;
            message = args.Message;
        };
        // The handler is non-public, so it is reached by reflection with the failure message as
        // its only argument.
        typeof(AdLoaderClient).GetMethod("onAdFailedToLoad", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(client, new object[] { "No fill" });
        Assert.Same(client, sender);
        Assert.Equal("No fill", message);
    }

    [Fact]
    public void TestManagerInitsAndShowsAdThroughJavaBridge()
    {
        // Calls is static and shared by all tests, so it is cleared to hold only this test's Java
        // calls.
        AndroidJavaObject.Calls.Clear();
        TestManager manager = new GameObject("test").AddComponent<TestManager>();
        // Instance is expected to be set as soon as the component is added, before any call on it.
        Assert.Same(manager, TestManager.Instance);
        manager.ADShow();
        Assert.Contains("com.CommonAbc.init(com.unity3d.player.UnityPlayerActivity)", AndroidJavaObject.Calls);
        Assert.Contains("com.CommonAbc.showAd(com.unity3d.player.UnityPlayerActivity,20)", AndroidJavaObject.Calls);
    }

    [Fact]
    public void TimeStampFindChildLineParamEvent()
    {
        // Without an argument the timestamp is in Unix seconds; with true it is in Unix
        // milliseconds, and each is checked to within a second of now.
        Assert.InRange(TimeUtil.GetTimeStamp(), DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 1);
        Assert.InRange(TimeUtil.GetTimeStamp(true), DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 1000, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + 1);

        GameObject root = new GameObject("root");
        GameObject mid = new GameObject("mid");
        GameObject deep = new GameObject("deep");
        mid.transform.SetParent(root.transform);
        deep.transform.SetParent(mid.transform);
        Text text = deep.AddComponent<Text>();
        // deep is a grandchild of root, so FindChild is expected to search below the direct
        // children.
        Assert.Same(deep.transform, TransformHelper.FindChild(root.transform, "deep"));
        Assert.Same(text, TransformHelper.FindChild<Text>(root.transform, "deep"));
        // A name that matches nothing gives null rather than throwing.
        Assert.Null(TransformHelper.FindChild<Text>(root.transform, "none"));

        Line line = new Line(12, 2);
        Assert.Equal(23, line.EndVertexIndex);
        Assert.Equal(12, line.VertexCount);

        ParamEvent paramEvent = new ParamEvent();
        object got = null;
        paramEvent.AddListener(arg => got = arg);
        paramEvent.Invoke(line);
        // The listener is expected to receive the very object passed to Invoke.
        Assert.Same(line, got);
    }
}
