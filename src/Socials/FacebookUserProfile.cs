/*
 * Plain data holder implementing Unity's IUserProfile with settable auto-properties and an empty
 * constructor, so callers fill its values after creating it.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Socials
{
	public class FacebookUserProfile:IUserProfile
	{
		#region IUserProfile implementation
		public string id {
			get;
			set;
		}
		public Texture2D image {
			get;
			set;
		}
		public bool isFriend {
			get;
			set;
		}
		public UserState state {
			get;
			set;
		}
		public string userName {
			get;
			set;
		}
		#endregion

		public FacebookUserProfile ()
		{

		}
	}
}
