// Stand-in for the UI animation kit's element (DoozyUI.UIElement): Show and Hide take effect at once,
// without animation: Show makes the object active and visible, Hide makes it not visible and, when
// asked to disable, inactive.
using UnityEngine;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public bool isVisible = true;
        public bool useCustomStartAnchoredPosition;
        public InAnimations inAnimations = new InAnimations();

        public class InAnimations { public Move move = new Move(); }
        public class Move { public Vector3 customPosition; }

        public void Show(bool instantAction)
        {
            gameObject.SetActive(true);
            isVisible = true;
        }

        public void Hide(bool instantAction, bool shouldDisable)
        {
            isVisible = false;
            if (shouldDisable) gameObject.SetActive(false);
        }
    }
}
