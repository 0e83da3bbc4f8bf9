// Stand-in for DOTween's DOTweenComponent: the object "[DOTween]" that DOTween makes (kept across scenes) to
// run every tween each frame. A tween's callback runs after it has left the list.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent s_Instance;

        private readonly List<Tween> m_Tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (s_Instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<DOTweenComponent>();
            }
            s_Instance.m_Tweens.Add(tween);
        }

        /// <summary>
        /// Only Update here; DOTween can also run tweens in LateUpdate and FixedUpdate.
        /// </summary>
        private void Update()
        {
            foreach (Tween tween in m_Tweens.ToArray())
            {
                if (tween.Step(Time.deltaTime))
                {
                    m_Tweens.Remove(tween);
                    tween.Complete();
                }
            }
        }
    }
}
