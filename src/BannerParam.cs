/// <summary>
/// A banner to show, as BannerManager found it for a screen position.
/// </summary>
public class BannerParam
{
	public int ID;
	/// <summary>
	/// The image's path on the download server.
	/// </summary>
	public string ImagePath;
	public string Title;
	public string Dates;
	/// <summary>
	/// What a tap on the banner opens (the banner button's event parameter).
	/// </summary>
	public string Param;

	public BannerParam(Banner_Data_Param row)
	{
		ID = row.banner_id;
		ImagePath = row.image_id;
		Title = row.title_tw;
		Dates = row.dates_tw;
		Param = row.param;
	}
}
