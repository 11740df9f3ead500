/*
 * A data object for one Facebook friend, holding the name, id, flags and a nested picture record.
 * The explicit constructor builds an entry in code. When no photo is given, it makes a silhouette
 * placeholder with an empty URL. userId parses the string id lazily.
 */
using System.Text;

using Prime31;
using UnityEngine;

public class FacebookFriendResuldWithImgAndInstall : Prime31.FacebookBaseDTO
{
	public string name;
	public string id;

	public bool installed;//that falg means that game exists on server, not only app
	public bool clanMate;
	public Picture picture;

	private long numId = 0;
	private long hashID = 0;

	public FacebookFriendResuldWithImgAndInstall(){}

	/// <summary>
	/// Entries built through this constructor always have installed set to true, and toLDB is
	/// stored as clanMate.
	/// </summary>
	public FacebookFriendResuldWithImgAndInstall(string mName,string mId,bool toLDB, Picture profilePhoto=null){
		clanMate = toLDB;
		name = mName;
		id = mId;

		installed = true;
		if (profilePhoto != null) {
			picture = profilePhoto;
		} else {
			picture = new Picture ();
			picture.data = new Picture.ImgData ();
			picture.data.is_silhouette = true;
			picture.data.url = string.Empty;
		}
	}

	#region class Picture
	public class Picture : FacebookBaseDTO
	{
		public ImgData data;

		public class ImgData : FacebookBaseDTO
		{
			public bool is_silhouette;
			public string url;
		}
	}
	#endregion //class Picture

	#region property imgURL
	public string imgURL{
		// This getter and ToString both read picture.data.url directly, so picture and its data
		// must be set.
		get{ return picture.data.url; }
	}
	#endregion //property imgURL

	#region property userId
	public long userId
	{
		get
		{
			// A value of 0 means the id has not been parsed yet. An id that is null, not numeric
			// or "0" returns 0, and parsing is tried again on every read.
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
	public override string ToString ()
	{
		var sb = new StringBuilder();
		sb.AppendLine("FacebookFriendResuldWithImgAndInstall:");
		sb.AppendFormat(" name:\t{0}.\n", name);
		sb.AppendFormat(" id:\t{0}.\n", id);
		sb.AppendFormat(" url:\t{0}.\n", picture.data.url);
		sb.AppendFormat(" installed:\t{0}.\n", installed);
		return sb.ToString();
	}
	#endregion //ToString override
}
