using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenmera.PopStars
{
	/// <summary>
	/// Walks its object from point to point of posList at speed units a second, in the parent's
	/// local space. It starts on the first point; at the last one it starts over when loop is set,
	/// otherwise it stops and calls Callback.
	/// </summary>
	public class RandomMoveController : MonoBehaviour
	{
		public List<Transform> posList;
		public float speed;
		public bool loop;
		public Action Callback;

		private int targetIndex;
		private bool finished;

		void Start()
		{
			transform.localPosition = posList[0].localPosition;
			targetIndex = 1;
		}

		void Update()
		{
			if (finished)
				return;

			if (targetIndex >= posList.Count)
			{
				if (loop)
				{
					targetIndex = 0;
				}
				else
				{
					finished = true;
					if (Callback != null)
					{
						Callback();
					}
					return;
				}
			}

			Vector3 target = posList[targetIndex].localPosition;
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, speed * Time.deltaTime);
			if (transform.localPosition == target)
			{
				targetIndex++;
			}
		}
	}
}
