namespace QuaraNo.Cms.SectionEditor.Common
{
	/// <summary>
	/// APPLICABLE SECTIONS: <see cref="SectionSingleColumnView"/>
	/// </summary>
	public class SectionSingleColumnView
	{
		#region Properties
		public string Title { get; set; }
		/// <summary>
		/// Carries the column body alongside its optional heading.
		/// </summary>
		public SectionContent Content { get; set; }
		#endregion
	}
}
