namespace Briveto.Madori.DB
{
	/// <summary>
	///     作図の種別を表す列挙型
	/// </summary>
	public enum EllipseType
	{
		/// <summary>
		/// The upper arc sets Type to Arc.
		/// </summary>
		None,
		Circle,
		Arc,
		Ellipse,
		EllipseArc,
		/// <summary>
		/// Names the commands use: a circular arc, a partial circle and a fan are Arc, an arc
		/// line with its own radii is EllipseArc.
		/// </summary>
		CIRCULAR_ARC = Arc,
		TYPE_PART = Arc,
		ARC_FAN = Arc,
		ARC_LINE = EllipseArc
	}

	/// <summary>
	///     辺の種別
	/// </summary>
	public static class SideType
	{
		/// <summary>
		/// Side codes start at 10, away from the vertex codes 0 to 5, so the two kinds of handle
		/// code do not overlap.
		/// </summary>
		public const int Left = 10;
		public const int Right = 11;
		public const int Top = 12;
		public const int Bottom = 13;
	}

	/// <summary>
	///     頂点の種別
	/// </summary>
	public static class VertexType
	{
		public const int Start = 0;
		public const int End = 1;
		public const int LeftBottom = 2;
		public const int LeftTop = 3;
		public const int RightTop = 4;
		public const int RightBottom = 5;
	}
}
