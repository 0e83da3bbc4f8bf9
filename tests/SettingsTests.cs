using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Issue 13: the help screen (job 2), the system settings (job 3), dialogue (job 4), the update notice and
    // asset bundles (job 5).
    public class SettingsTests : GameTest
    {
        [Fact]
        public void HelpTabsSwitchAndBackClosesIt()
        {
            EnterWorld(new GameData());
            Run("click btnShow\nwait 1\nclick ver/btnHelp\nwait 1");
            // The tab sprite btn_a_1 marks the selected tab and btn_a_2 the others.
            Assert.Contains("btn1 <btn_a_1> (click)", Show());
            Run("click btn2");
            Assert.Contains("btn1 <btn_a_2> (click)", Show());
            Assert.Contains("btn2 <btn_a_1> (click)", Show());
            Run("click btnBack\nwait 0.5");
            Assert.DoesNotContain("pnl_help", Show());
            // Back also closes the main menu, so the gold bar is gone.
            Assert.DoesNotContain("goldLabel", Show());
        }

        // The switches, sliders and the joystick choice act at once and are read again at the next start.
        [Fact]
        public void SettingsApplyAtOnceAndAreKeptForTheNextStart()
        {
            EnterWorld(new GameData());
            Run("click btnShow\nwait 1\nclick hor/btnInfo\nwait 1\nclick btnSettings\nwait 1");
            // Sound starts at 0.5.
            Assert.Contains("slider_Sound [0.5]", Show());
            List<string> played = ResourceMgr<AudioClip, AudioManager>.Instance.GetComponent<AudioSource>().played;
            Run("type slider_Sound 0");
            // Counted after sound is set to 0: the clicks below must then record no sound effect.
            int count = played.Count;
            // The second AudioSource carries the music, while the first plays the sound effects.
            AudioSource music = ResourceMgr<AudioClip, AudioManager>.Instance.GetComponents<AudioSource>()[1];
            Run("type slider_Music 0.8");
            Assert.True(music.isPlaying && music.loop && music.volume == 0.8f && music.clip.name == "bgm_WO_T2_H3_L1");
            // btn_Music switches the music off, and btn_Operate swaps the cross key for the
            // btnMove joystick.
            Run("click btn_Music\nclick btn_Operate\nclick btn_Return\nwait 0.5\nclick btnShow\nwait 1");
            Assert.Equal(count, played.Count);
            Assert.False(music.isPlaying);
            Assert.Contains("btnMove (press)", Show());
            Assert.DoesNotContain("crosskey", Show());

            // After the restart the same slot is loaded again, so all checks below read the stored
            // settings.
            Start();
            Run("click m_BtnReturnLogin\nwait 0.2\nclick btnContinue\nwait 0.2\nclick btn_Load\nclick btnAccept\nwait 0.5");
            Assert.DoesNotContain("crosskey", Show());
            played = ResourceMgr<AudioClip, AudioManager>.Instance.GetComponent<AudioSource>().played;
            Run("click btnShow\nwait 1\nclick hor/btnInfo\nwait 1\nclick btnSettings\nwait 1");
            // A new player list, left empty because the stored sound volume is 0.
            Assert.Empty(played);
            Assert.Contains("slider_Music [0.8]", Show());
            music = ResourceMgr<AudioClip, AudioManager>.Instance.GetComponents<AudioSource>()[1];
            Assert.True(!music.isPlaying && music.volume == 0.8f);
            Assert.Contains("slider_Sound [0]", Show());
            Assert.DoesNotContain("sp_Confirm_M", Show());
        }

        // The sound slider sets the volume the sound effects play at, at once and again at the next start.
        [Fact]
        public void SoundSliderSetsTheSoundEffectsVolume()
        {
            EnterWorld(new GameData());
            Run("click btnShow\nwait 1\nclick hor/btnInfo\nwait 1\nclick btnSettings\nwait 1\ntype slider_Sound 0.2");
            // The slider value becomes the effects AudioSource volume as is: 0.2 gives 0.2.
            Assert.Equal(0.2f, ResourceMgr<AudioClip, AudioManager>.Instance.GetComponent<AudioSource>().volume);
            Run("click btn_Return\nwait 0.5");

            Start();
            Assert.Equal(0.2f, ResourceMgr<AudioClip, AudioManager>.Instance.GetComponent<AudioSource>().volume);
        }

        // The NPC's talk goes through the dialogue table: the player's line shows his name and his bust.
        [Fact]
        public void NpcTalkShowsTheDialogueLinesWithThePlayersNameAndImage()
        {
            EnterWorld(new GameData { playerName = "Ann", mType = PlayerType.Boy });
            Run("click btnA\nwait 0.2");
            // The NPC's own line carries the speaker key k10001 and no image.
            Assert.Equal("k10001", Label("root/labName"));
            Assert.DoesNotContain("texImage <", Show());
            Run("click root/btnNext\nwait 0.2");
            Assert.Equal("Ann", Label("root/labName"));
            // For a Boy player the player's line shows his name and bust_Leadboy.
            Assert.Contains("texImage <bust_Leadboy>", Show());
        }

        // The title screen opens the update notice; an object not under Resources comes from its asset bundle,
        // which does not open here: the loader calls nothing back.
        [Fact]
        public void TitleShowsTheUpdateNoticeAndABundleThatDoesNotOpenGivesNothing()
        {
            // No world is entered, so the screen is still the title with its update notice.
            Assert.Contains("page1", Show());
            Run("click btn2");
            Assert.Contains("btn2\n        selected", Show());
            Assert.Contains("page2", Show());
            Assert.DoesNotContain("page1", Show());
            Run("click root/btnBack");
            Assert.DoesNotContain("pnl_update_notice", Show());

            bool loaded = false;
            // The callback must never run for a bundle that does not open. The wait gives the
            // loader time to fail.
            LoadResourceManager.Instance.LoadObject("nothing.unity3d", "nothing", go => loaded = true);
            Run("wait 0.5");
            Assert.False(loaded);
        }
    }
}
