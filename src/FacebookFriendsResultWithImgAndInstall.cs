/*
 * One page of friend entries. The data list starts empty rather than null, and paging holds the
 * page information.
 */
using System.Collections.Generic;

using Prime31;
using UnityEngine;

public class FacebookFriendsResultWithImgAndInstall : Prime31.FacebookBaseDTO
{
	public FacebookResultsPaging paging;
	
	public List<FacebookFriendResuldWithImgAndInstall> data = new List<FacebookFriendResuldWithImgAndInstall>();
	
}
