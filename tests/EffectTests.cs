/*
 * Starts battle effects directly and checks what they leave on screen or on their renderers. Most
 * effects are created by hand, with their components added one by one. Waits let each effect play
 * before its result is read. The quad test also enters the world, so that the area change can size
 * the thunder quad.
 */
using Coffee.UIExtensions;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Issue 6, job 9: the battle numbers, the mask, the quad sizes and the particles' render queue. Their callers
    // are in the battle code that is not here (but for ThunderChallange), so most are started directly.
    public class EffectTests : GameTest
    {
        [Fact]
        public void RiseTextShowsTheNumberThenFadesAway()
        {
            // The FightScenes prefab is put in the scene before the rise text is played.
            Object.Instantiate(Resources.Load<GameObject>("FightScenes"));
            RiseTextMar mar = Object.Instantiate(Resources.Load<GameObject>("RiseTextMar")).GetComponent<RiseTextMar>();
            mar.PlayRiseText(Vector3.zero, "-123");
            Run("wait 0.1");
            string screen = Show();
            // The number appears as sprites named in the shell dump. After the 2 s wait, the
            // sprites are gone and the first rise text has stopped playing.
            Assert.Contains("firstSprite <redfu>", screen);
            Assert.Contains("<redn3>", screen);

            Run("wait 2");
            Assert.DoesNotContain("redfu", Show());
            Assert.False(mar.riseTexts[0].isPlaying);
        }

        [Fact]
        public void MaskScrollsItsTextureAndCallsBackWhenDone()
        {
            GameObject go = new GameObject("mask");
            Renderer r = go.AddComponent<Renderer>();
            MaskControl mask = go.AddComponent<MaskControl>();
            bool done = false;
            // Sets the scroll speed before the mask is played. After 0.3 s the mask texture offset
            // has moved along x, and the callback has not run yet.
            mask.SetSpeed(0.01f);
            mask.PlayMask(MaskUVDir.Left, () => done = true);
            Run("wait 0.3");
            Assert.True(r.material.GetTextureOffset("_MaskTex").x > 0f);
            Assert.False(done);

            Run("wait 2");
            Assert.True(done);
            // When the mask is done, it runs the callback and sets its texture offset back to
            // zero.
            Assert.Equal(Vector2.zero, r.material.GetTextureOffset("_MaskTex"));
        }

        [Fact]
        public void QuadsTakeTheSizeOfTheirTexture()
        {
            GameObject quad = new GameObject("quad");
            // A 700 by 350 texture gives a 2 by 1 quad, keeping the aspect ratio with a height of
            // 1. Its local y of 0.5 is half that height.
            quad.AddComponent<Renderer>().sharedMaterial.mainTexture = new Texture { width = 700, height = 350 };
            quad.AddComponent<ScaleAdjust>().Adjust();
            Assert.Equal(new Vector3(2f, 1f, 1f), quad.transform.localScale);
            Assert.Equal(0.5f, quad.transform.localPosition.y);

            EnterWorld(new GameData());
            GameObject thunder = new GameObject("thunder");
            thunder.AddComponent<Renderer>();
            thunder.AddComponent<ScaleAdjustX>();
            // The first texture is 512 by 1024. With ScaleAdjustX, the thunder quad keeps width 1
            // and gets height 1024 / 512 = 2 once the area is set to the thunder map.
            thunder.AddComponent<ThunderChallange>().texture = new[] { new Texture { width = 512, height = 1024 }, new Texture() };
            TransferManager.Instance.SetArea(MapAreaType.TM_Thunder, GameAreaType.TH_T1_H9_L1);
            Assert.Equal(new Vector3(1f, 2f, 1f), thunder.transform.localScale);
        }

        [Fact]
        public void ParticlesTakeTheRenderQueueOfTheirTexturesDrawCall()
        {
            GameObject panel = new GameObject("panel");
            panel.AddComponent<UIPanel>();
            GameObject fx = new GameObject("fx");
            fx.transform.SetParent(panel.transform);
            // UIParticle3D brings its own UITexture, since none is added here.
            fx.AddComponent<UIParticle3D>();
            UITexture tex = fx.GetComponent<UITexture>();
            tex.depth = 5;
            tex.mainTexture = new Texture();
            // The wait lets the panel build its draw call. The particle renderer then takes that
            // call's queue, 3005 for this one texture at depth 5.
            Run("wait 0.1");
            Assert.Equal(3005, fx.GetComponent<ParticleSystemRenderer>().material.renderQueue);
        }
    }
}
