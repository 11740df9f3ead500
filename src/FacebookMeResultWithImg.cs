/*
 * Holds the current user's Facebook profile: id, name, gender, locale and picture. imgURL and
 * ToString read picture.data.url, so they need a populated picture.
 */
using System.Text;

using Prime31;

public class FacebookMeResultWithImg : Prime31.FacebookBaseDTO
{
	public string id;
	public string name;
	public string gender;
	public string locale;

	public Picture picture;

	private long numId = 0;

	public class Picture
	{
		public ImgData data;
		public class ImgData
		{
			public string url;
			public bool is_silhouette;
		}
	}

	#region property imgURL
	public string imgURL{
		get{ return picture.data.url; }
	}
	#endregion //property imgURL

	#region property userId
	public long userId
	{
		get
		{
			// The result is cached in numId once parsing succeeds. An id that does not parse gives
			// 0 and is parsed again on each read.
			if (numId == 0)
			{
				if (!long.TryParse(id, out numId))
				{
					numId = 0;
				}
			}
			return numId;
		}
	}
	#endregion //property userId

	#region ToString override
	public override string ToString()
	{
		var sb = new StringBuilder();
		sb.AppendLine("FacebookMeResultWithImg:");
		sb.AppendFormat(" name:\t{0}.\n", name);
		sb.AppendFormat(" id:\t{0}.\n", id);
		sb.AppendFormat(" url:\t{0}.\n", imgURL);
		return sb.ToString();
	}
	#endregion //ToString override
}
