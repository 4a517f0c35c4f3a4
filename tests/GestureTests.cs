using UnityEngine;
using Xunit;

public class GestureTests : PlayerTest {
    class Receiver : MonoBehaviour {
        public string got;
        void OnTap(TBTap tap) => got = "OnTap";
        void OnLongPress(TBLongPress press) => got = "OnLongPress";
    }

    /// <summary>
    /// Project id "1" opens the 球阀 part scene, where every test here runs.
    /// </summary>
    public GestureTests() {
        Load("MenuScene");
        Find("MenuControl").SendMessage("ProjectID", "1");
        Frames(3);
    }

    [Fact]
    public void FingerDownMovesTheObjectThereAtItsDepth() {
        FingerGestures.FingerDown(0, new Vector2(100, 200));
        Vector3 p = Find("Pointer").transform.position;
        // The object moves to the touched screen point and keeps its z of 5.
        Assert.Equal((100f, 200f, 5f), (p.x, p.y, p.z));
    }

    [Fact]
    public void TapOfTheSetCountIsRaisedAndSent() {
        Receiver receiver = Find("Model").AddComponent<Receiver>();
        TBTap tap = Find("Model").GetComponent<TBTap>();
        int raised = 0;
        tap.OnTap += t => raised++;
        // A tap count of 2 does not match the set count of 1, so it returns false and neither the
        // event nor the message fires.
        Assert.False(tap.RaiseTap(0, Vector2.zero, 2));
        Assert.Equal((0, null), (raised, receiver.got));
        Assert.True(tap.RaiseTap(0, new Vector2(3, 4), 1));
        Assert.Equal((1, "OnTap", 3f), (raised, receiver.got, tap.FingerPos.x));
    }

    [Fact]
    public void LongPressIsRaisedAndSent() {
        Receiver receiver = Find("Model").AddComponent<Receiver>();
        TBLongPress press = Find("Model").GetComponent<TBLongPress>();
        bool raised = false;
        press.OnLongPress += p => raised = true;
        Assert.True(press.RaiseLongPress(0, Vector2.zero));
        Assert.Equal((true, "OnLongPress"), (raised, receiver.got));
    }

    [Fact]
    public void LabelTurnsAboutYToFaceTheCamera() {
        Vector3 a = Find("Label").transform.localEulerAngles;
        // The label turns only about Y, by about 16.7 degrees; x and z stay 0.
        Assert.Equal((0f, 16.7f, 0f), (a.x, (float)System.Math.Round(a.y, 1), a.z));
    }

    [Fact]
    public void AudioManagerPlaysTheNamedClipOfThePart() {
        AudioSource audio = Camera.main.GetComponent<AudioSource>();
        Find("AudioManager").SendMessage("PlayAudio", "开启");
        Assert.Equal(("开启", true), (audio.clip.name, audio.isPlaying));
        // An empty name leaves the previous clip in place.
        Find("AudioManager").SendMessage("PlayAudio", "");
        Assert.Equal("开启", audio.clip.name);
    }

    [Fact]
    public void ScrollerMovesItsTextureWhilePlayingAndRollsBack() {
        UVScorller flow = Find("Flow").GetComponent<UVScorller>();
        Material mat = Find("Flow").GetComponent<Renderer>().material;
        flow.IsPlayScorller = true;
        Frames();
        float x = mat.GetTextureOffset("_MainTex").x;
        // One 1/60 s frame moves the offset by -0.5/60, i.e. -0.5 per second. Rollback reverses
        // the direction, and stopping hides the renderer.
        Assert.Equal(-0.5f / 60, x, 3);
        flow.Rollback(false);
        Frames();
        Assert.Equal(x + 0.5f / 60, mat.GetTextureOffset("_MainTex").x, 3);
        flow.IsPlayScorller = false;
        Frames();
        Assert.False(Find("Flow").GetComponent<Renderer>().enabled);
    }
}
