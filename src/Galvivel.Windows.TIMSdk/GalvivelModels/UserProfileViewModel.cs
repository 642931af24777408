/*
 * Wraps a UserProfile in info, created up front so info is non-null right after construction.
 */
using Galvivel.Windows.TIMSdk.TIMEntity.UserProfile;

namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	public class UserProfileViewModel
	{
		public UserProfile info { get; set; }

		public UserProfileViewModel()
		{
			info = new UserProfile();
		}
	}
}
