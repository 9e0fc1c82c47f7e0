using UnityEngine;

/// <summary>
/// Fits a UI2DSprite inside a size-by-size square while keeping its texture's aspect ratio. It runs
/// whenever the component is edited in the inspector.
/// </summary>
public class UI2DSpriteImage : MonoBehaviour
{
    public int size = 150;

    public void AdjustSize()
    {
        UI2DSprite uiSprite = gameObject.GetComponent<UI2DSprite>();
        if (uiSprite != null && uiSprite.sprite2D != null)
        {
            float spriteWidth = uiSprite.sprite2D.textureRect.width;
            float spriteHeight = uiSprite.sprite2D.textureRect.height;
            // The longer side gets size; e.g. a 300×200 rect with size 150 gives 150×100. A square
            // takes the else branch and gets size×size.
            if (spriteWidth > spriteHeight)
            {
                uiSprite.width = size;
                uiSprite.height = (int)(size * spriteHeight / spriteWidth);
            }
            else
            {
                uiSprite.width = (int)(size * spriteWidth / spriteHeight);
                uiSprite.height = size;
            }
        }
    }

    void OnValidate()
    {
        AdjustSize();
    }
}
