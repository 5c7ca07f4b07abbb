// Stand-in for the engine (not the engine itself): the social API. By default no one is signed in;
// a plug-in makes itself the active platform.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }

		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }

		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine {
	public static class Social {
		public static ISocialPlatform Active = new Nobody();

		public static ILocalUser localUser {
			get { return Active.localUser; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback) {
			Active.ReportScore(score, board, callback);
		}

		class Nobody : ISocialPlatform, ILocalUser {
			public ILocalUser localUser {
				get { return this; }
			}

			public bool authenticated {
				get { return false; }
			}

			public void Authenticate(Action<bool> callback) {
				callback(false);
			}

			public void ReportScore(long score, string board, Action<bool> callback) {
				callback(false);
			}
		}
	}
}
