/*
 * Computes the board layout in the 640 by 960 design space and maps screen pixels into that space.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
    public class StarHelper
    {
        /// <summary>
        /// 设计目标分辨率
        /// </summary>
        public const float  DesignResolutionWidth = 640f;
        public const float DesignResolutionHeight = 960f;

        /// <summary>
        /// 方块的横纵距离格子左边界的间距（右边界的间距是方块left + rowCount * block size）
        /// </summary>
		public float LeftMargin;

        /// <summary>
        /// 方块的横纵距离格子上边界的间距（下边界的间距是方块top - columnCount * block size）
        /// </summary>
		public float TopMargin;

        /// <summary>
        /// 格子每一个方块的尺寸
        /// </summary>
        public float GridSize;

        /// <summary>
        /// 格子的行数
        /// </summary>
		public int RowCount = 10;

        /// <summary>
        /// 格子的列数
        /// </summary>
		public int ColumnCount = 10;

        /// <summary>
        /// Field initialisers run first, so RowCount and ColumnCount are 10 here. With a border of
        /// 5 the client width is 630, GridSize is 63 and the grid is 630 high. LeftMargin is -315 +
        /// 31.5 = -283.5 and TopMargin is 315 - 31.5 + 36 = 319.5, the centre of the first cell
        /// with the board raised 36 units.
        /// </summary>
        public StarHelper()
        {
            float border = 5f;
            float clientWidth = DesignResolutionWidth - border * 2;
            GridSize = clientWidth / ColumnCount;
            float gridHeight = GridSize * RowCount;

            LeftMargin = -clientWidth * 0.5f + GridSize * 0.5f;
            TopMargin = gridHeight * 0.5f - GridSize * 0.5f + 36;
            
        }
        /// <summary>
        /// Moves the origin from screen (0, 0) to the screen centre and scales by width, or by
        /// height when the device exceeds the design resolution. For example, on a 1280 by 1920
        /// screen the scale is 0.5 and (640, 960) maps to (0, 0). winWidth / 2 is integer division,
        /// so an odd width of 1081 uses 540.
        /// </summary>
        public Vector2 WorldToDesignPoint(Vector2 point)
        {
            int winWidth = Screen.width;
            int winHeight = Screen.height;
            float resolutionScale = DesignResolutionWidth / winWidth;
            if (DeviceUtil.IsBeyondDesignResolution())
            {
                resolutionScale = DesignResolutionHeight / winHeight;
            }
            return new Vector2((-winWidth / 2 + point.x) * resolutionScale, (-winHeight / 2 + point.y) * resolutionScale);
        }
    }
}
