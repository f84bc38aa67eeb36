// Stands in for iOS Native's StoreKit results (SA.IOSNative.StoreKit); no purchase ever succeeds here.
using System;

namespace SA.IOSNative.StoreKit
{
	public enum PurchaseState { Failed }

	public class Error
	{
		public string Message { get; }

		public Error(string message) { Message = message; }
	}

	public class PurchaseResult
	{
		public PurchaseResult(string productIdentifier, PurchaseState state, string applicationUsername, string receipt, string transactionIdentifier)
		{
			ProductIdentifier = productIdentifier;
			State = state;
			ApplicationUsername = applicationUsername;
			Receipt = receipt;
			TransactionIdentifier = transactionIdentifier;
			if (state == PurchaseState.Failed) Error = new Error("Purchase failed: no store on this machine.");
		}

		public string ProductIdentifier { get; }
		public PurchaseState State { get; }
		public string ApplicationUsername { get; }
		public string Receipt { get; }
		public string TransactionIdentifier { get; }
		public Error Error { get; }
		public bool HasError { get { return Error != null; } }
		public bool IsSucceeded { get { return false; } }
	}
}
