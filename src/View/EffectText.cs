using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace View
{
    /// <summary>
    /// A number label that counts from START_VALUE to END_VALUE over DURATION seconds.
    /// </summary>
    public class EffectText : MonoBehaviour
    {
        public long START_VALUE;
        public long END_VALUE;
        public float DURATION = 1f;

        public void Effect()
        {
            Text text = GetComponent<Text>();
            long value = START_VALUE;
            text.text = Base.Utils.Utils.formatNumber(value);
            DOTween.To(() => value, x => value = x, END_VALUE, DURATION).OnUpdate(() => text.text = Base.Utils.Utils.formatNumber(value));
        }
    }
}
