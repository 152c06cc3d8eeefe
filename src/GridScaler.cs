/*
 * Keeps a GridLayoutGroup's cell size, padding and spacing in proportion to its own RectTransform.
 * SetCurrentSizeAsOriginal, run from the context menu, divides the current pixel values by the
 * rect's width or height and stores the fractions. UpdateSizeCellFromOrigin multiplies those
 * fractions by the rect's current size. Start waits for the end of the first frame so the rect has
 * its laid-out size before the fractions are applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GridLayoutGroup))]
public class GridScaler : MonoBehaviour
{
    [Tooltip("Хранит соотношение сторон ячеек сетки")]
    public Vector2 cellSize;
    /// <summary>
    /// Padding fractions use a fixed mapping: x is left and y is right (both fractions of width),
    /// width is top and height is bottom (both fractions of height).
    /// </summary>
    public Rect rectPadding;
    public Vector2 space;

    [ContextMenu("SetCurrentSizeAsOriginal")]
    void SetCurrentSizeAsOriginal()
    {
        GridLayoutGroup grid = GetComponent<GridLayoutGroup>();
        RectTransform myRect = grid.GetComponent<RectTransform>();

        cellSize = new Vector2(grid.cellSize.x / myRect.rect.width, grid.cellSize.y / myRect.rect.height);

        rectPadding.x = grid.padding.left / myRect.rect.width;
        rectPadding.y = grid.padding.right / myRect.rect.width;
        rectPadding.width = grid.padding.top / myRect.rect.height;
        rectPadding.height = grid.padding.bottom / myRect.rect.height;

        space = new Vector2(grid.spacing.x / myRect.rect.width, grid.spacing.y / myRect.rect.height);
    }

    [ContextMenu("UpdateSizeCellFromOrigin")]
    void UpdateSizeCellFromOrigin()
    {
        GridLayoutGroup grid = GetComponent<GridLayoutGroup>();
        RectTransform myRect = grid.GetComponent<RectTransform>();

        grid.cellSize = new Vector2(myRect.rect.width * cellSize.x, myRect.rect.height * cellSize.y);

        // The int cast truncates, so a 0.05 fraction on a 310-wide rect gives 15.5, which is
        // stored as 15.
        grid.padding.left = (int)(rectPadding.x * myRect.rect.width);
        grid.padding.right = (int)(rectPadding.y * myRect.rect.width);
        grid.padding.top = (int)(rectPadding.width * myRect.rect.height);
        grid.padding.bottom = (int)(rectPadding.height * myRect.rect.height);

        grid.spacing = new Vector2(space.x * myRect.rect.width, space.y * myRect.rect.height);

    }
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();

        UpdateSizeCellFromOrigin();
    }

    void Update()
    {
        
    }
}
