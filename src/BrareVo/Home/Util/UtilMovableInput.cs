/*
 * An InputField that records whether it has focus and reports select, deselect and submit to
 * optional callbacks, each of which receives the field itself. UtilMoveUpInputDialog sets these
 * callbacks to move its layout. In each event the base handling runs first, then isFocus is
 * updated, then the callback fires.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.Home.Util
{
    public class UtilMovableInput : InputField
    {
        public UtilMoveUpInputDialog.UtilInputDelegate OnSubmitHandler;
        public UtilMoveUpInputDialog.UtilInputDelegate OnSelectHandler;
        public UtilMoveUpInputDialog.UtilInputDelegate OnDeselectHandler;

        bool isFocus;

        public override void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
        {
            base.OnSelect(eventData);

            isFocus = true;
            
            if (OnSelectHandler != null) 
            {
                OnSelectHandler(this);
            }
        }

        public override void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
        {
            base.OnDeselect(eventData);

            isFocus = false;

            if (OnDeselectHandler != null)
            {
                OnDeselectHandler(this);
            }
        }

        public override void OnSubmit(UnityEngine.EventSystems.BaseEventData eventData)
        {
            base.OnSubmit(eventData);

            // Submitting counts as losing focus.
            isFocus = false;

            if (OnSubmitHandler != null)
            {
                OnSubmitHandler(this);
            }
        }

      
    }
}
