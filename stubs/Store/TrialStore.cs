// Stand-in for the console's store (in-app purchase of the full game). It answers that the game
// is not paid for, and it refuses every purchase the game asks for. Only a test may mark the
// game paid (SetPaidByTest); the store then reports the purchase, as the real one would. Tests
// share one game, so a test that set it paid sets it back unpaid (SetUnpaidByTest) at its end.
using System;

namespace Store
{
	public static class TrialStore
	{
		public static bool IsPaid { get; private set; }

		/// <summary>
		/// Raised once the game is paid for.
		/// </summary>
		public static event Action Purchased;

		public static void RequestPurchase()
		{
			Console.WriteLine("Store: purchase refused");
		}

		public static void SetPaidByTest()
		{
			IsPaid = true;
			Purchased?.Invoke();
		}

		public static void SetUnpaidByTest()
		{
			IsPaid = false;
		}
	}
}
