/*
 * Connects a game message piece's view to its model. Initialization gives the model the child
 * TextMessage label and this object's CanvasGroup, and activity changes show or hide the object.
 */
using TMPro;
using UnityEngine;

namespace Welravia
{
	public class GameMessagePieceView : GameMessagePieceViewBase
    {
        public override void Initialize()
        {
            base.Initialize();
            
            Debug.Log("[GameMessagePiece - Initailize]");
            
            GameMessagePiece.TextMessage = transform.Find("TextMessage").GetComponent<TextMeshProUGUI>();
            GameMessagePiece.MessageCanvasGroup = GetComponent<CanvasGroup>();
        }

        public override void IsActiveChanged(bool active)
        {
            Debug.Log("GameMessagePiece - IsActiveChanged : " + active);
            if (active == true)
            {
                // Becoming the last sibling draws this piece above its siblings.
                transform.rectTransform().SetAsLastSibling();
            }
            gameObject.SetActive(active);
        }
    }
}
