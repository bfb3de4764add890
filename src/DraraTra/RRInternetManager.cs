/*
 * Reads Unity's reachability once in Init and again in every Update, reducing it to available or
 * not. On a change the stored state is replaced before the matching actions run, in the order they
 * were added, so each action sees the new InternetState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DraraTra
{
	/// <summary>
	/// Follows the device's network and raises the available or not-available actions each time the
	/// state changes; an action is added once only.
	/// </summary>
	public class RRInternetManager : IZSingleton<RRInternetManager>
	{
		private RRInternetState internetState;
		private List<Action> internetAvailableEvents = new List<Action>();
		private List<Action> internetNotAvailableEvents = new List<Action>();

		public RRInternetState InternetState
		{
			get { return internetState; }
		}

		public override void Init()
		{
			internetState = ReadInternetState();
		}

		void Update()
		{
			RRInternetState state = ReadInternetState();
			if (state != internetState)
			{
				internetState = state;
				List<Action> events = state == RRInternetState.Available ? internetAvailableEvents : internetNotAvailableEvents;
				// A copy is iterated so that an action may add actions during the call; those
				// first run at the next change.
				foreach (Action action in events.ToArray())
				{
					action();
				}
			}
		}

		public void TryAddInternetAvailableEvent(Action _action)
		{
			// Contains compares delegates by target and method, so the same method added twice is
			// kept once.
			if (!internetAvailableEvents.Contains(_action))
				internetAvailableEvents.Add(_action);
		}

		public void TryAddInternetNotAvailableEvent(Action _action)
		{
			if (!internetNotAvailableEvents.Contains(_action))
				internetNotAvailableEvents.Add(_action);
		}

		private static RRInternetState ReadInternetState()
		{
			return Application.internetReachability == NetworkReachability.NotReachable ? RRInternetState.NotAvailable : RRInternetState.Available;
		}
	}
}
