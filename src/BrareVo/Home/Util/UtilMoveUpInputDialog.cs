/*
 * Moves a panel of input fields up when one of them gains focus, so the chosen field sits at a
 * fixed height on screen, and moves it back when focus leaves. Start attaches the select, deselect
 * and submit handlers to every field in listInput. Selecting works out a target height from
 * rectDetectScreen and tweens container there. Deselecting tweens container back to local y 0.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.Home.Util
{
    public class UtilMoveUpInputDialog : MonoBehaviour
    {
        public delegate void UtilInputDelegate(UtilMovableInput input);

        public RectTransform rectDetectScreen;
        public Transform container;
        public GridLayoutGroup grid;

        public List<UtilMovableInput> listInput;

        float moveDelta = 0;

        void Start()
        {
            moveDelta = grid.spacing.y / 2f;

            for (int i = 0; i < listInput.Count; i++)
            {
                listInput[i].OnSelectHandler = OnInputSelected;
                listInput[i].OnDeselectHandler = OnInputDeselected;
                listInput[i].OnSubmitHandler = OnInputSubmitted;
            }

        }

       

        void OnInputSelected(UtilMovableInput input)
        {
            // The target sits 0.4 of the reference height above its centre: for a height of 1000,
            // heightToCheck is 900, bottomScreen is -500 and numberToMove is 400.
            float heightToCheck = rectDetectScreen.rect.height * 4.5f / 5f;
            float offSetPercent = 1;
            float bottomScreen = rectDetectScreen.rect.height / 2f * -1;
            float numberToMove = (bottomScreen + heightToCheck) * offSetPercent;

            // Since numberToMove works out to 0.4 times the height, the move is skipped only for a
            // zero or negative height.
            if (numberToMove > 0)
            {
                for (int i = 0; i < listInput.Count; i++)
                {
                
                    // Only a field that is present in listInput triggers a move.
                    if (input.Equals(listInput[i]))
                    {
                        // A temporary object placed at that local offset under the container's
                        // parent turns the offset into a world y, which is read before the object
                        // is destroyed.
                        GameObject go = new GameObject("DEBUG" + i);
                        go.transform.parent = container.parent;
                        go.transform.localScale = Vector3.zero;
                        go.transform.localPosition = new Vector3(0, numberToMove, 0);
                        float targetY = go.transform.position.y;
                        // Shifts container by the input's offset from it, so the input itself ends
                        // at world y targetY.
                        container.transform.DOMoveY((targetY - (input.transform.position.y - container.transform.position.y)), .3f);
                        Destroy(go);

                        break;
                    }

                }  
            } 
        }

        void OnInputDeselected(UtilMovableInput input)
        {
            // Every deselect returns the panel to its resting local y, whichever field lost focus.
            container.DOLocalMoveY(0, .3f);
        }

        void OnInputSubmitted(UtilMovableInput input)
        {
           
        }


    }
}
