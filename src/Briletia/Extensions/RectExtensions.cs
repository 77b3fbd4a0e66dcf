/*
 * Builds changed copies of Rects and splits a Rect into columns, rows or a grid of sections sized
 * by fractions. The split methods first subtract the total spacing, size each section as a
 * fraction of what remains, and lay the sections one after another from the original's x or y.
 * Rect is a struct, so every method returns new values and the caller's rect is left unchanged.
 */
using UnityEngine;

namespace Briletia.Extensions
{
    public static class RectExtensions
    {
        public static Rect CopyWithWidth(this Rect rect, float width)
        {
            var r = new Rect(rect);
            r.width = width;
            return r;
        }
        public static Rect CopyWithHeight(this Rect rect, float height)
        {
            var r = new Rect(rect);
            r.height = height;
            return r;
        }

        public static Rect CopyWithSize(this Rect rect, Vector2 size)
        {
            var r = new Rect(rect);
            r.size = size;
            return r;
        }

        /// <summary>
        /// Places rect directly after other on x, with spacing between; y, width and height keep
        /// their values. Example: other at x 10, width 50, spacing 5 gives x 65.
        /// </summary>
        public static Rect MoveRightOf(this Rect rect, Rect other, float spacing = 0f)
        {
            rect.x = other.x + other.width + spacing;
            return rect;
        }

        public static Rect[] SplitHorizontal(this Rect original, params float[] widthPercentages)
        {
            return original.SplitHorizontal(0, widthPercentages);
        }

        /// <summary>
        /// Fractions are applied as given and not normalized, so a sum other than 1 gives sections
        /// that cover more or less than the original width. A null or empty list returns the
        /// original as the only section.
        /// </summary>
        public static Rect[] SplitHorizontal(this Rect original, int spacing, params float[] widthPercentages)
        {
            if (widthPercentages == null || widthPercentages.Length == 0) return new Rect[] { original };

            // Example: width 100, spacing 10, fractions 0.5 and 0.5 give w 90, so two sections 45
            // wide at x offsets 0 and 55, ending at 100.
            float w = original.width - (spacing * (widthPercentages.Length - 1));

            Rect[] sections = new Rect[widthPercentages.Length];
            float totalWidth = 0;

            for (int i = 0; i < widthPercentages.Length; i++)
            {
                var section = original.CopyWithWidth(w * widthPercentages[i]);
                // The offset is added to the original's x, so the first section begins at the
                // original's left edge.
                section.x += totalWidth;

                totalWidth += section.width + spacing;
                sections[i] = section;
            }

            return sections;
        }

        public static Rect[] SplitVertical(this Rect original, params float[] heightPercentages)
        {
            return original.SplitVertical(0, heightPercentages);
        }

        public static Rect[] SplitVertical(this Rect original, int spacing, params float[] heightPercentages)
        {
            if (heightPercentages == null || heightPercentages.Length == 0) return new Rect[] { original };

            // Same scheme as SplitHorizontal, with sections following one another along increasing
            // y from the original's y.
            float h = original.height - (spacing * (heightPercentages.Length - 1));

            Rect[] sections = new Rect[heightPercentages.Length];
            float totalHeight = 0;
            for (int i = 0; i < heightPercentages.Length; i++)
            {
                var section = original.CopyWithHeight(h * heightPercentages[i]);
                section.y += totalHeight;

                totalHeight += section.height + spacing;
                sections[i] = section;
            }

            return sections;
        }

        public static Rect[,] SplitIntoGrid(this Rect original, float[] widthPercentages, float[] heightPercentages)
        {
            return original.SplitIntoGrid(0, 0, widthPercentages, heightPercentages);
        }

        public static Rect[,] SplitIntoGrid(this Rect original, int spacingX, int spacingY, float[] widthPercentages, float[] heightPercentages)
        {
            // Unlike the single-axis splits, a null or empty list on either axis returns null
            // instead of the original rect.
            if (widthPercentages == null || widthPercentages.Length == 0 || heightPercentages == null || heightPercentages.Length == 0) return null;

            // Indexed [row, column]: the first index follows heightPercentages, the second
            // widthPercentages.
            Rect[,] rects = new Rect[heightPercentages.Length, widthPercentages.Length];

            Vector2 startPos = Vector2.zero;
            Vector2 dims = new Vector2(
                original.width - spacingX * (widthPercentages.Length - 1),
                original.height - spacingY * (heightPercentages.Length - 1)
            );

            for (int y = 0; y < heightPercentages.Length; y++)
            {
                var row = original.CopyWithHeight(dims.y * heightPercentages[y]);
                row.y += startPos.y;
                startPos.y += row.height + spacingY;
                // The column offset starts again for each row, while the row offset keeps growing.
                startPos.x = 0;

                for (int x = 0; x < widthPercentages.Length; x++)
                {
                    var section = row.CopyWithWidth(dims.x * widthPercentages[x]);
                    section.x += startPos.x;

                    startPos.x += section.width + spacingX;
                    rects[y, x] = section;
                }
            }

            return rects;
        }
    }
} // namespace Briletia.Extensions
