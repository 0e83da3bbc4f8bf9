/*
 * Stages the battle view: it works out where our and enemy creatures stand, hands out pooled
 * FightElvesControl instances at those spots, and plays entry, recall and capture animations.
 * SetPosDatas must run before AddElvesControl, since it fills the position lists that
 * AddElvesControl indexes. A capture chains DOTween callbacks (throw, shrink the creature, drop
 * the ball) and ends in a coroutine that plays the success or failure effect and then calls the
 * caller's action. Instance points to the latest awakened scene and is cleared on destroy.
 */
using Assets.Script;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FightScenes : MonoBehaviour
{
    public Camera mCamera;                                      //相机

    public FightElvesControl fecPre;                            //战斗中的精灵预设

    public List<FightElvesControl> ourFightElves;               //我方战斗中的精灵
    public List<FightElvesControl> enemyFightElves;             //敌方战斗中的精灵

    public ParticleSystem enterEffect;                          //出现流星特效
    public ParticleSystem catchEffect;                          //发射精灵球特效
    public ParticleSystem catchSuccessEF;                       //捕捉成功效果
    public ParticleSystem catchLoseEF;                          //捕捉失败效果
    public ParticleSystem runawayEF;                            //逃跑回、召回精灵特效
    public Transform catchBall;                                 //捕捉精灵球的克隆
    public Transform throwPoint;                                //抛出精灵球坐标

    public Transform nearPosL;                                  //我方精灵位置
    public Transform nearPosR;
    public Transform farPosL;                                   //敌方精灵位置
    public Transform farPosR;

    private Vector3 cbScale;                                    //精灵球原始大小
    private Texture defEBallTex; //捕获动画中，默认精灵球图纹理

    private List<Vector3> ourPosDatas;                          //我方精灵位置数据集
    private List<Vector3> enemyPosDatas;                        //敌方精灵位置数据集

    private Queue<int> ctrlPosIDQueue;                          //控制出场位置的id队列

    public static FightScenes Instance { get; set; }

    void Awake()
    {
        Instance = this;

        // Shaders are reset on the prefab too, so controls cloned from it later get the same
        // treatment.
        UnifiedChange.ResetShader(transform);
        UnifiedChange.ResetShader(fecPre.transform);

        ResetFocalLenght();

        catchBall.gameObject.SetActive(false);
        throwPoint.gameObject.SetActive(false);
        nearPosL.gameObject.SetActive(false);
        nearPosR.gameObject.SetActive(false);
        farPosL.gameObject.SetActive(false);
        farPosR.gameObject.SetActive(false);

        // Kept so every throw starts at the original size, since a failed capture scales the ball
        // to zero.
        cbScale = catchBall.localScale;

        defEBallTex = catchBall.renderer.material.mainTexture;

        ctrlPosIDQueue = new Queue<int>();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void SetBatholithTexture(Texture batTex)
    {
        fecPre.batholith.renderer.material.mainTexture = batTex;
    }

    public void AddCtrlPosIDToQueue(int id)
    {
        ctrlPosIDQueue.Enqueue(id);
    }

    //设置精灵位置信息
    public void SetPosDatas(int ourCount, int enemyCount)
    {
        FightManager fMgr = FightManager.Instance;

        //限制我方精灵个数
        if (ourCount > fMgr.ourPosCtrlNodes.Count)
        {
            ourCount = fMgr.ourPosCtrlNodes.Count;
        }
        // Counts must be at least one: the layout node is picked by count minus one, e.g. two
        // creatures use the second node.
        PositioningNode ourPosNode = fMgr.ourPosCtrlNodes[ourCount - 1];

        //限制敌方精灵个数
        if (enemyCount > fMgr.enemyPosCtrlNodes.Count)
        {
            enemyCount = fMgr.enemyPosCtrlNodes.Count;
        }
        PositioningNode eneimyPosNode = fMgr.enemyPosCtrlNodes[enemyCount - 1];
         
        ourPosDatas = new List<Vector3>();
        ourPosDatas.Add(Vector3.Lerp(nearPosL.position, nearPosR.position, ourPosNode.startPos));//设置第一出战精灵的位置
        for (int i = 1; i < ourCount; i++)
        {
			// Our side steps from startPos by offest per creature; with startPos 0.2, offest 0.3
			// and three creatures t is 0.2, 0.5, 0.8. Vector3.Lerp clamps t to 0..1, so values
			// past the end all land on the end marker.
			ourPosDatas.Add(Vector3.Lerp(nearPosL.position, nearPosR.position, ourPosNode.startPos + i * ourPosNode.offest));  //设置其他精灵位置
        }

        enemyPosDatas = new List<Vector3>();
        enemyPosDatas.Add(Vector3.Lerp(farPosL.position, farPosR.position, eneimyPosNode.startPos));//设置第一出战精灵的位置
        for (int i = 1; i < enemyCount; i++)
        {
			// The enemy side steps the other way: startPos 0.8 and offest 0.3 give t of 0.8, 0.5,
			// 0.2 for three creatures.
			enemyPosDatas.Add(Vector3.Lerp(farPosL.position, farPosR.position, eneimyPosNode.startPos - i * eneimyPosNode.offest));  //设置其他精灵位置
        }
    }

    public FightElvesControl GetElvesControl(int id, bool isOur)
    {
        List<FightElvesControl> feCtrls = isOur ? ourFightElves : enemyFightElves;

        // Returns null for an empty side; otherwise an out-of-range id is clamped, e.g. id 5 with
        // three controls returns index 2.
        if (feCtrls.Count < 1)
        {
            return null;
        }

        if (id < 0)
        {
            id = 0;
        }
        if (id >= feCtrls.Count)
        {
            id = feCtrls.Count - 1;
        }

        return feCtrls[id];
    }

    public void CatchElves(FightElvesControl elves, bool bSuccess, Action fl)
    {
        CatchElvesIn(elves, bSuccess, fl);
    }

    public void CatchElves(int id, bool bSuccess, Action fl)
    {
        // Only enemy creatures can be caught by index; an invalid id logs a warning and fl is
        // never called.
        if (id < 0 || id >= enemyFightElves.Count)
        {
            Debug.LogWarning("id值不在有效范围，跳过捕捉动画！");
            return;
        }

        CatchElvesIn(enemyFightElves[id], bSuccess, fl);
    }

    //捕捉精灵动画
    void CatchElvesIn(FightElvesControl elves, bool bSuccess, Action fl)
    {
        //设置精灵球贴图
        Texture newECtrlTex = Panel_Fighting.Instance.currEBallTex;

        // Falls back to the texture captured in Awake when the fighting panel supplies none.
        catchBall.renderer.material.mainTexture = newECtrlTex != null ? newECtrlTex : defEBallTex;

        catchBall.gameObject.SetActive(true);

        //创建克隆体，赋值，计算坐标
        catchBall.position = throwPoint.position;
        catchBall.localScale = cbScale;

        Vector3 elvesTopPos = elves.GetElvesTopPos();
        Vector3 elvesBottomPos = elves.GetElvesBottomPos();

        // This is the creature's height along y; the ball aims 70% of the way up, e.g. bottom y 1
        // and top y 3 give a target y of 2.4.
        float deltaZ = elvesTopPos.y - elvesBottomPos.y;

        Vector3 imgTopPos = elvesBottomPos;
        imgTopPos.y += deltaZ * 0.7f;
        imgTopPos.z -= 0.1f;

        float pt = 0.9f;

        //旋转动画
        catchBall.DORotate(new Vector3(0, 0, -360 * 5), pt, RotateMode.WorldAxisAdd).SetEase(Ease.Linear);

        //弹射动画
        Sequence sqJump = catchBall.DOJump(imgTopPos, 0.5f, 1, pt);
        sqJump.SetEase(Ease.Linear);

        //播放捕捉精灵特效
        //释放精灵球动画完成后，立即播放
        sqJump.OnComplete(() =>
        {
            catchEffect.transform.position = catchBall.position;
            catchEffect.Play();
            ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.ReleaseBall);

            //精灵缩小动画
            Transform emtPoke = elves.elvesImg;

            // The creature shrinks to nothing while moving to the ball's landing point, so it
            // appears drawn into the ball.
            Tweener twEmtPt = emtPoke.DOScale(0f, 0.6f);
            emtPoke.DOMove(imgTopPos, 0.6f);

            twEmtPt.OnComplete(() =>
            {
                //下落动画
                Vector3 sScale = catchBall.localScale;
                // Raised by half the ball's height so the ball comes to rest on the creature's
                // base rather than sinking into it.
                elvesBottomPos.y += sScale.y * 0.5f;

                Tweener twCB = catchBall.DOMove(elvesBottomPos, 1.35f);
                twCB.SetEase(Ease.OutBounce);

                twCB.OnComplete(() =>
                {
                    StartCoroutine(CatchElvesFollowUp(elves, bSuccess, fl));
                });
            });
        });
    }

    IEnumerator CatchElvesFollowUp(FightElvesControl elves, bool bSuccess, Action fl)
    {
        //落地动画持续时间
        yield return new WaitForSeconds(0.5F);

        if (bSuccess)
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.CaptureSuccess);
			//播放成功特效
			catchSuccessEF.transform.position = catchBall.position;
			catchSuccessEF.Play();

			// On both outcomes fl runs only after the effect's particles stop playing; a null fl
			// is skipped.
			while (catchSuccessEF.isPlaying)
            {
                yield return null;
            }

            if (fl != null)
            {
                fl();
            }
        }
        else
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.CaptureFailure);
			// Half the effect's duration paces both the wait and the restore tweens, so the
			// creature reappears as the effect ends.
			float pt = catchLoseEF.duration * 0.5F;

			//播放失败特效
			catchLoseEF.transform.position = catchBall.position;
			catchLoseEF.Play();

			//动画
			yield return new WaitForSeconds(pt);

		    catchBall.DOScale(0f, pt);
		    elves.Reset();

		    Transform emtPoke = elves.elvesImg;
		    // Read after elves.Reset(); the image then grows from zero at the ball's position back
		    // to this scale and position, undoing the shrink from the throw.
		    Vector3 lScale = emtPoke.localScale;
		    emtPoke.localScale = Vector3.zero;

		    Vector3 oPos = emtPoke.position;
		    emtPoke.position = catchBall.position;

		    emtPoke.DOScale(lScale, pt);
		    emtPoke.DOMove(oPos, pt);

			while (catchLoseEF.isPlaying)
			{
				yield return null;
			}

			if (fl != null)
            {
                fl();
            }
        }
    }

    //播放精灵出场特效
    public void PlayEnterEffect(Vector3 pos, bool bOur)
    {
        if (bOur)
        {
            pos.z -= 0.1f;
        }
        else
        {
            pos.z += 0.1f;
        }

        enterEffect.transform.position = pos;
        enterEffect.Play();
    }

    //播放精灵撤销、回召特效
    public void PlayRunAwayEffect(Vector3 pos)
    {
        pos.z -= 0.1f;

        runawayEF.transform.position = pos;
        runawayEF.Play();
    }

    public float GetFightRadian(FightElvesControl elves1, FightElvesControl elves2)
    {
        return GetFightRadian(elves1.GetElvesPos(), elves2.GetElvesPos());
    }

    public float GetFightRadian(Vector3 pos1, Vector3 pos2)
    {
        Vector3 screenPos1 = mCamera.WorldToScreenPoint(pos1);
        Vector3 screenPos2 = mCamera.WorldToScreenPoint(pos2);

        Vector3 du = screenPos2 - screenPos1;

        // Angle in radians from pos1 to pos2 in screen space, within -π..π: a target straight
        // right on screen gives 0, straight up gives π/2.
        return Mathf.Atan2(du.y, du.x);
    }

    public FightElvesControl AddElvesControl(Texture tex, UIPkmNotInBag pkmData, int id, bool isOur, Action fl)
    {
        List<FightElvesControl> feCtrls = isOur ? ourFightElves : enemyFightElves;
        List<Vector3> posDatas = isOur ? ourPosDatas : enemyPosDatas;

        FightElvesControl feCtrl = GetFightElvesCtrl(feCtrls);

        // An id past the prepared positions logs a warning and the control keeps its current
        // position, but it is still put into use.
        if (id < posDatas.Count)
        {
            feCtrl.SetPosition(posDatas[id]);
        }
        else
        {
            Debug.LogWarning("位置id不在允许范围，当前值为" + id + "，要求在0-" + posDatas.Count + "。");
        }

        feCtrl.Use(tex, pkmData, isOur, fl);

        return feCtrl;
    }

    int GetUseElvesCount(List<FightElvesControl> feCtrls)
    {
        int cUsed = 0;
        foreach (FightElvesControl feCtrl in feCtrls)
        {
            if (feCtrl.isUse)
            {
                cUsed++;
            }
        }

        return cUsed;
    }

    public int GetUsingFENumber(bool bEnemy)
	{
		int cUsed = 0;
        // Unlike isOur elsewhere, true here selects the enemy side.
        List<FightElvesControl> feCtrls = bEnemy ? enemyFightElves : ourFightElves;

		foreach (FightElvesControl feCtrl in feCtrls)
		{
			if (feCtrl.isUse)
			{
				cUsed++;
			}
		}

		return cUsed;
	}

    public List<string> GetFightElvesCtrlNames(bool bEnemy)
    {
        List<string> names = new List<string>();

        List<FightElvesControl> feCtrls = bEnemy ? enemyFightElves : ourFightElves;

        foreach (FightElvesControl feCtrl in feCtrls)
        {
            if (feCtrl.isUse)
            {
                // Names come from the icon field of controls in use, in list order.
                names.Add(feCtrl.uipkmData.pkmIcon);
            }
        }

        return names;
    }

    FightElvesControl GetFightElvesCtrl(List<FightElvesControl> feCtrls)
    {
        FightElvesControl freeCtrl = null;

        // Reuses the first control not in use; when none is free, a clone of fecPre is parented
        // here and appended, so the pool only grows.
        foreach (FightElvesControl feCtrl in feCtrls)
        {
            if (!feCtrl.isUse)
            {
                freeCtrl = feCtrl;
                break;
            }
        }

        if (freeCtrl == null)
        {
            freeCtrl = Instantiate(fecPre) as FightElvesControl;
            freeCtrl.transform.parent = transform;
            feCtrls.Add(freeCtrl);
        }

        return freeCtrl;
    }

    /// <summary>
    /// ContextMenu lets this be run from the Inspector to re-fit the camera after changing the game
    /// view.
    /// </summary>
    [ContextMenu("ResetFocalLenght")]
    public void ResetFocalLenght()
    {
        float ciRatio = (float)Screen.height / Screen.width;
        float sciRatio = 0.6F; //屏幕最小比例值

        float a = -0.3F;
        float b = 15F;
        float c = 0.5F;

        // Height over width: a 1920 by 1080 landscape screen gives 0.5625, below the 0.6 floor, so
        // the view stays at 15 degrees.
        if (ciRatio >= sciRatio)
        {
            float x = ciRatio / sciRatio;

            // Quadratic in x = ratio / 0.6; a 2048 by 1536 screen gives ratio 0.75, x 1.25 and
            // about 18.78 degrees.
            mCamera.fieldOfView = a * x * x + b * x + c;
        }
        else
        {
            mCamera.fieldOfView = b;
        }
    }
}
