namespace MineSweaper
{
    /// <summary>
    /// Tracks the caret in console coordinates; BoardX and BoardY map that position back to a field
    /// index.
    /// </summary>
    class Cursor
    {
        /// <summary>
        /// 現在の座標
        /// </summary>
        int x, y = 0;

        /// <summary>
        /// ゲーム基準X座標
        /// </summary>
        public int X { get { return x; } }

        /// <summary>
        /// ゲーム基準Y座標
        /// </summary>
        public int Y { get { return y; } }

        /// <summary>
        /// 実際の判定座標
        /// </summary>
        public int BoardX { get { return (x - OffsetX) / IntervalX; } }

        /// <summary>
        /// 実際の判定座標
        /// </summary>
        public int BoardY { get { return y - OffsetY; } }

        /// <summary>
        /// ゲーム上の位置
        /// </summary>
        private int MaxX { get; set; } = 0;

        /// <summary>
        /// ゲーム上の位置
        /// </summary>
        private int MaxY { get; set; } = 0;

        /// <summary>
        /// ゲーム基準を合わせるためのオフセット
        /// </summary>
        public int OffsetX { get; set; } = 0;

        /// <summary>
        /// ゲーム基準を合わせるためのオフセット
        /// </summary>
        public int OffsetY { get; set; } = 0;
        
        /// <summary>
        /// X座標移動間隔
        /// </summary>
        public int IntervalX { get; private set; } = 0;

        /// <summary>
        /// Y座標移動間隔
        /// </summary>
        public int IntervalY { get; private set; } = 0;

        /// <summary>
        /// カンストのMax指定
        /// </summary>
        public Cursor(int maxX, int maxY, int offsetX, int offsetY, int intervalX, int intervalY)
        {
            IntervalX = intervalX;
            IntervalY = intervalY;
            OffsetX = offsetX;
            OffsetY = offsetY;

            // Last reachable console position, not a count. Example: 5 columns (maxX 4), interval
            // 3, offset 8 gives MaxX 20, so x takes 8, 11, 14, 17, 20.
            MaxX = maxX * IntervalX + OffsetX;
            MaxY = maxY * IntervalY + OffsetY;

            // Start on the top-left cell so the caret begins aligned with the grid.
            this.x = OffsetX;
            this.y = OffsetY;
        }

        /// <summary>
        /// x座標をインクリメント
        /// </summary>
        public void XAdd()
        {
            // x only ever moves from OffsetX in whole intervals, so this stops exactly on MaxX and
            // never passes it.
            if(MaxX > x)
            {
                x += IntervalX;
            }
        }

        /// <summary>
        /// x座標をデクリメント
        /// </summary>
        public void XLess()
        {
            // Stops on OffsetX, the first column, so BoardX never goes negative.
            if(OffsetX < x)
            {
                x -= IntervalX;
            }
        }

        /// <summary>
        /// y座標をインクリメント
        /// </summary>
        public void YAdd()
        {
            if(MaxY > y)
            {
                y += IntervalY;
            }
        }

        /// <summary>
        /// y座標をデクリメント
        /// </summary>
        public void YLess()
        {
            if(OffsetY < y)
            {
                y -= IntervalY;
            }
        }

    }
}
