using System;

namespace TaldaZo.MapDownloader.EngineEdition
{
    /// <summary>
    /// Defines the Rectangle Crood.
    /// </summary>
    public class RectangleD
    {
        /// <summary>
        /// Stored as upper-left and lower-right corners, so Max/Min getters map onto those points
        /// rather than separate fields.
        /// </summary>
        private PointD upperLeftPoint = new PointD();
        private PointD lowerRightPoint = new PointD();

        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleD"/> class.
        /// </summary>
        public RectangleD() : this(0, 0, 0, 0) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleD"/> class.
        /// </summary>
        /// <param name="minX">The min X.</param>
        /// <param name="maxX">The max X.</param>
        /// <param name="minY">The min Y.</param>
        /// <param name="maxY">The max Y.</param>
        public RectangleD(double minX, double maxX, double minY, double maxY)
        {
            this.upperLeftPoint.X = minX;
            this.upperLeftPoint.Y = maxY;
            this.lowerRightPoint.X = maxX;
            this.lowerRightPoint.Y = minY;
        }

        /// <summary>
        /// Gets or sets the min X.
        /// </summary>
        /// <value>The min X.</value>
        public double MinX
        {
            get { return this.upperLeftPoint.X; }
            set { this.upperLeftPoint.X = value; }
        }

        /// <summary>
        /// Gets or sets the min Y.
        /// </summary>
        /// <value>The min Y.</value>
        public double MinY
        {
            get { return this.lowerRightPoint.Y; }
            set { this.lowerRightPoint.Y = value; }
        }

        /// <summary>
        /// Gets or sets the max X.
        /// </summary>
        /// <value>The max X.</value>
        public double MaxX
        {
            get { return this.lowerRightPoint.X; }
            set { this.lowerRightPoint.X = value; }
        }

        /// <summary>
        /// Gets or sets the max Y.
        /// </summary>
        /// <value>The max Y.</value>
        public double MaxY
        {
            get { return this.upperLeftPoint.Y; }
            set { this.upperLeftPoint.Y = value; }
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        public double Width
        {
            get
            { return this.lowerRightPoint.X - this.upperLeftPoint.X; }
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        public double Height
        {
            get
            { return this.upperLeftPoint.Y - this.lowerRightPoint.Y; }
        }

        /// <summary>
        /// Determines whether [contains] [the specified point].
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>
        ///     <c>true</c> if [contains] [the specified point]; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(PointD point)
        {
            bool contains = false;
            // Inclusive on every edge; the test assumes MinX <= MaxX and MinY <= MaxY, otherwise
            // nothing is contained.
            if (this.upperLeftPoint.X <= point.X && this.lowerRightPoint.X >= point.X &&
                this.upperLeftPoint.Y >= point.Y && this.lowerRightPoint.Y <= point.Y)
            {
                contains = true;
            }

            return contains;
        }

        /// <summary>
        /// Determines whether [contains] [the specified tile].
        /// </summary>
        /// <param name="tile">The tile.</param>
        /// <returns>
        /// 	<c>true</c> if [contains] [the specified tile]; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(Tile tile)
        {
            bool contains = false;
            double minX = tile.GetMinCoordinateX();
            double maxX = tile.GetMaxCoordinateX();
            double minY = tile.GetMinCoordinateY();
            double maxY = tile.GetMaxCoordinateY();

            // All four tile corners must lie inside; a tile only partly overlapping returns false.
            if (this.Contains(new PointD(minX, maxY)) &&
                this.Contains(new PointD(maxX, maxY)) &&
                this.Contains(new PointD(maxX, minY)) &&
                this.Contains(new PointD(minX, minY)))
            {
                contains = true;

            }
            return contains;
        }
    }
}
