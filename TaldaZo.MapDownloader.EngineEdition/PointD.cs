/*
 * A mutable pair of doubles. Tile's constructor turns X into a column and Y into a row. Being a
 * struct, it is copied on assignment.
 */
namespace TaldaZo.MapDownloader.EngineEdition
{
    public struct PointD
    {
        double x;
        double y;

        public PointD(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public double X
        {
            get {  return x;}
            set { x = value;}
        }

        public double Y
        {
            get { return y; }
            set { y = value; }
        }
    }
}
