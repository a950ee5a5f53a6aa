namespace TaldaZo.MapDownloader.EngineEdition
{
	/// <summary>
	/// Encapsulates a 2-dimensional bounding box.
	/// </summary>
	public class BoundingBox
	{
	    /// <summary>
	    /// Fields are declared in the same minX, maxY, maxX, minY order the constructor takes its
	    /// arguments, which differs from RectangleD's order.
	    /// </summary>
	    private double minX;
	    private double maxY;
	    private double maxX;
	    private double minY;

		/// <summary>
		/// Initializes a new instance of the BoundingBox class with the specified minX, maxY, maxX, and minY values.
		/// </summary>
		/// <param name="minX">The initial horizontal minimum.</param>
		/// <param name="maxY">The initial vertical maximum.</param>
		/// <param name="maxX">The initial horizontal maximum.</param>
		/// <param name="minY">The initial vertical minimum.</param>
		public BoundingBox (double minX, double maxY, double maxX, double minY)
		{
			MinX = minX;
			MaxX = maxX;
			MinY = minY;
			MaxY = maxY;
		}

		/// <summary>
		/// Gets or sets the minimum horizontal value of the bounding box.
		/// </summary>
		public double MinX
		{
		    get { return minX; }
		    set { minX = value; }
		}

		/// <summary>
		/// Gets or sets the maximum vertical value of the bounding box.
		/// </summary>
		public double MaxY
		{
		    get { return maxY; }
		    set { maxY = value; }
		}

		/// <summary>
		/// Gets or sets the maximum horizontal value of the bounding box.
		/// </summary>
		public double MaxX
		{
		    get { return maxX; }
		    set { maxX = value; }
		}

		/// <summary>
		/// Gets or sets the minimum vertical value of the bounding box.
		/// </summary>
		public double MinY
		{
		    get { return minY; }
		    set { minY = value; }
		}
		
		/// <summary>
		/// Get the bounding box with.
		/// </summary>
		public double Width 
		{
			get
			{ 
				// No ordering is enforced, so this is negative when MaxX is less than MinX.
				return this.MaxX - this.MinX;
			}
		}
	
		/// <summary>
		/// Gets the bounding box height.
		/// </summary>
		public double Height 
		{
			get
			{
				// Negative when MaxY is less than MinY.
				return this.MaxY - this.MinY;
			}
		}
	}
}
