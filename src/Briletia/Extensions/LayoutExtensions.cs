using UnityEngine;
using UnityEngine.UI;

namespace Briletia.Extensions
{
    public static class LayoutExtensions
    {
        public static int GetColumnAmount(this GridLayoutGroup grid)
        {
            switch(grid.constraint)
            {
                case GridLayoutGroup.Constraint.FixedColumnCount:
                    return grid.constraintCount;

                case GridLayoutGroup.Constraint.FixedRowCount:
                    // Columns follow from the row count. Example: 7 children in 3 rows give ceil(7
                    // / 3) = 3 columns.
                    return Mathf.CeilToInt(grid.transform.GetActiveChildCount() / (float)grid.constraintCount);

                case GridLayoutGroup.Constraint.Flexible:
                default:
                    {
                        // source is taken from the GridLayout source code
                        int columns = 0;

                        // With no cell width the loop below would not shrink width per cell, so -1
                        // signals that no count exists.
                        if (grid.cellSize.x <= 0)
                        {
                            return -1;
                        }

                        var rectTransform = grid.transform as RectTransform;
                        float width = rectTransform.rect.width;
                        width -= grid.padding.left + grid.padding.right;

                        // A column counts while the width left after its cell is not below zero.
                        // Example: width 110, cell 30, spacing 10 gives 80, 70, 40, 30, 0, so 3
                        // columns.
                        while (width > 0)
                        {
                            width -= grid.cellSize.x;
                            if (width >= 0)
                                columns++;

                            width -= grid.spacing.x;
                        }
                        return columns;
                    }
            }
        }

        public static int GetRowAmount(this GridLayoutGroup grid)
        {
            switch (grid.constraint)
            {
                // fixed by default
                case GridLayoutGroup.Constraint.FixedRowCount:
                    return grid.constraintCount;

                // calculate rows
                case GridLayoutGroup.Constraint.FixedColumnCount:
                case GridLayoutGroup.Constraint.Flexible:
                default:
                    // Flexible grids reuse the column estimate, taken as at least one column when
                    // no cell fits or it is -1. Example: 7 children in 3 columns give 3 rows.
                    return Mathf.CeilToInt(grid.transform.GetActiveChildCount() / (float)Mathf.Max(1, grid.GetColumnAmount()));
            }
        }
    }
}
