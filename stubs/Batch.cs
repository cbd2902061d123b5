// Stand-in for the Batch unlock plug-in: no Batch server is reached. Restore answers with the
// features owned, which are none, and only a test's own call delivers an offer.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Batch
{
	public enum FailReason { NetworkError, NotStarted }

	public class Config
	{
		public string AndroidAPIKey;
		public string IOSAPIKey;
	}

	public class Feature
	{
		public string Reference;
		public string Value;
	}

	public class Offer
	{
		public List<Feature> Features = new List<Feature>();
		public Dictionary<string, string> AdditionalParameters = new Dictionary<string, string>();
	}

	public class UnlockModule
	{
		internal bool mStarted;
		public event Action<Offer> RedeemAutomaticOffer;
		public event Action<List<Feature>> RestoreSuccess;
		public event Action<FailReason> RestoreFailed;

		public void Restore()
		{
			if (!mStarted)
			{
				if (RestoreFailed != null) RestoreFailed(FailReason.NotStarted);
			}
			else if (RestoreSuccess != null)
			{
				RestoreSuccess(new List<Feature>());
			}
		}

		/// <summary>Delivers an automatic offer, as the Batch server would.</summary>
		public void DeliverOffer(Offer offer)
		{
			if (RedeemAutomaticOffer != null) RedeemAutomaticOffer(offer);
		}
	}

	public class BatchPlugin : MonoBehaviour
	{
		public UnlockModule Unlock = new UnlockModule();

		public void StartPlugin(Config config)
		{
			Debug.Log("[batch] started");
			Unlock.mStarted = true;
		}
	}
}
