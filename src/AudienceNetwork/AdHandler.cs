using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace AudienceNetwork {
	public class AdHandler:MonoBehaviour {
		/// <summary>
		/// The queue is static, so the first AdHandler to run Update drains actions queued through
		/// any handler.
		/// </summary>
		private static readonly Queue<Action> executeOnMainThreadQueue = new Queue<Action>();

		public void executeOnMainThread(Action action) {
			lock (executeOnMainThreadQueue) {
				executeOnMainThreadQueue.Enqueue(action);
			}
		}

		void Update() {
			// Actions enqueued while draining also run in this same frame. Each runs outside the lock.
			while (true) {
				Action action;
				lock (executeOnMainThreadQueue) {
					if (executeOnMainThreadQueue.Count == 0) {
						return;
					}
					action = executeOnMainThreadQueue.Dequeue();
				}
				action.Invoke();
			}
		}

		public void removeFromParent() {
			Destroy(this);
		}
	}
}
