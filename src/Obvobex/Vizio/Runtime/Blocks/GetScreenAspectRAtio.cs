/*
 * Sorts the screen's current shape into one of six common aspect ratios and branches on the
 * result. GetScreenAspectRatio does the sorting and can be called without a block. Get writes its
 * Vector2 to the Ratio output and fires the matching output, with OTHER for anything unmatched.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.Runtime.Blocks
{
    [VisualLogicBlock("GET ASPECT RATIO", Category = "SCREEN", ParentName = "SCREEN")]
    public class GetScreenAspectRAtio : LogicBlock
    {
        [Parameter(VariableType.OutControl, typeof(Vector2), Name = "Ratio")]
        public Variable ratioOut;
        

        [EntryTrigger]
        void Get()
        {
            // The returned vector is built from the same whole-number literals tested below, so
            // the (1,1) fallback matches none of them and ends in OTHER.
            Vector2 size = GetScreenAspectRatio();
            ratioOut.Value = size;

            // Output indices follow the RegisterOutputTrigger order below, not the threshold order
            // in GetScreenAspectRatio.
            if (size == new Vector2(4,3))
            {
                ActivateTrigger(0);
            }
            else if (size == new Vector2(3, 2))
            {
                ActivateTrigger(1);
            }
            else if (size == new Vector2(16, 9))
            {
                ActivateTrigger(2);
            }
            else if (size == new Vector2(16, 10))
            {
                ActivateTrigger(3);
            }
            else if (size == new Vector2(5, 3))
            {
                ActivateTrigger(4);
            }
            else if (size == new Vector2(12, 7))
            {
                ActivateTrigger(5);
            }
            else
            {
                ActivateTrigger(6);
            }
        }
        /// <summary>
        /// Вернет соотношение сторон респекта
        /// </summary>
        public static Vector2 GetScreenAspectRatio()
        {
            float accuracy = 0.03f;

            float W = Screen.width;
            float H = Screen.height;
            // Dividing the longer side by the shorter makes portrait and landscape agree:
            // 1080x1920 and 1920x1080 both give about 1.778.
            float sw = W > H ? W / H : H / W;

            // Thresholds are walked upward and the first one sw falls under wins. Anything below
            // about 1.363, even a square screen with sw 1, counts as 4:3.
            if (sw < 1.333f - accuracy)
            {
                return new Vector2(4, 3);
            }

            if (sw < 1.333f + accuracy)
            {
                return new Vector2(4, 3);

            }
            if (sw < 3.0f / 2.0f - accuracy)
            {
                return new Vector2(3, 2);
            }
            if (sw < 3.0f / 2.0f + accuracy)
            {
                return new Vector2(3, 2);

            }

            if (sw < 16.0f / 10.0f - accuracy)
            {
                return new Vector2(16, 10);
            }

            if (sw < 16.0f / 10.0f + accuracy)
            {
                return new Vector2(16, 10);
            }

            if (sw < 1.6666f - accuracy)
            {
                return new Vector2(5, 3);
            }

            if (sw < 1.6666f + accuracy)
            {
                return new Vector2(5, 3);
            }

            if (sw < 1.7f - accuracy)
            {
                return new Vector2(12, 7);
            }

            if (sw < 1.7f + accuracy)
            {
                return new Vector2(12, 7);
            }

            // Example: 1920x1080 gives sw 1.778, which passes every earlier test and falls under
            // 1.777 + 0.03, so 16:9 is returned. 1280x800 gives 1.6 and stops in the 16:10 band.
            if (sw < 1.777f - accuracy)
            {
                return new Vector2(16, 9);
            }

            if (sw < 1.777f + accuracy)
            {
                return new Vector2(16, 9);
            }

            // Wider than about 1.807, for example 2560x1080 at 2.37, nothing matches and (1,1) is
            // returned.
            return new Vector2(1, 1);
        }



        public override void OnInitializeDefaultData()
        {

            RegisterOutputTrigger("4/3");
            RegisterOutputTrigger("3/2");
            RegisterOutputTrigger("16/9");
            RegisterOutputTrigger("16/10");
            RegisterOutputTrigger("5/3");
            RegisterOutputTrigger("12/7");
            RegisterOutputTrigger("OTHER");
        }
    }
}
