namespace Briveto.Madori.DB.Element
{
	/// <summary>
	/// An element with no own data: the copy, SetData and the empty attribute string all come from
	/// the base or return nothing.
	/// </summary>
	class BaseHyperLink : BaseElement
	{
		#region コンストラクタ
		public BaseHyperLink()
		{
		}
		#endregion

		/// <summary>
		/// 要素のコピー
		/// </summary>
		/// <returns>コピー</returns>
		public override BaseElement CreateCopy()
		{
			var copy = base.CreateCopy();

			return copy;
		}

		/// <summary>
		/// 要素のデータコピー
		/// </summary>
		/// <param name="srcElem">ソース要素</param>
		public override void SetData(BaseElement srcElem, bool baseData = true)
		{
			base.SetData(srcElem, baseData);
		}

		/// <summary>
		/// 属性値を文字列に返す
		/// </summary>
		/// <returns>属性値文字列</returns>
		public override string GetAttrToString()
		{
			const string str = "";

			return str;
		}

		/// <summary>
		/// オーバーレイデータをファイルに出力
		/// </summary>
		/// <param name="writer">出力ストリーム</param>
		/// <returns>真／偽</returns>
		public override bool SaveDetail(System.IO.StreamWriter writer)
		{
			// Returns false and writes nothing, so this element adds no detail lines to a saved
			// file.
			return false;
		}
	}
}
