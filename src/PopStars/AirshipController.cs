/*
 * Flies an object along a Catmull-Rom path from its own position through the given lands to a
 * level, one sampled point per frame. CreateBezierLine builds the path and stores the enumerator
 * that Update drains. When the enumerator runs out, the callback fires once and the state resets.
 */
using System;
using System.Collections.Generic;
using ZenmeRa.GUI;
using ZenmeRa.Event;
using UnityEngine;

namespace Zenmera.PopStars
{
	public class AirshipController : MonoBehaviour
	{
		private IEnumerator<Vector3> _iterator;
		private List<Transform> landTransforms = new List<Transform>();
		private float endTime = 50;
		private Action _completeAction;

		public void CreateBezierLine(GameObject _currentLevel, List<Transform> _lands, Action completeAction)
		{
			this._completeAction = completeAction;

			if(_currentLevel.transform.localPosition.x >= this.gameObject.transform.localPosition.x)
			{
				this.gameObject.transform.localRotation = Quaternion.Euler(0,180,0);
			}
			else
			{
				this.gameObject.transform.localRotation = Quaternion.Euler(0,0,0);
			}

			List<Vector3> pos = new List<Vector3>();
			pos.Add(this.gameObject.transform.position);
			foreach(Transform land in _lands)
			{
				pos.Add(land.transform.position);
				this.landTransforms.Add(land.transform);
			}
			pos.Add(_currentLevel.transform.position);
			// The step count truncates: two lands give four points, and 50 / 4 = 12.5 becomes 12.
			_iterator = Interpolate.NewCatmullRom(pos.ToArray(), (int)(endTime / pos.Count), false).GetEnumerator();
		}

		void Update()
		{
			if(this._iterator == null)
				return;

			if(this._iterator.MoveNext())
			{
				this.gameObject.transform.position = this._iterator.Current;

				foreach(Transform land in landTransforms)
				{
					// Unity's Vector3 equality allows a tiny tolerance, so a land is re-skinned
					// only when a sampled point falls on it.
					if(land.position == this.gameObject.transform.position)
					{
						land.gameObject.GetComponent<UISprite>().spriteName = "ditu_11_2";
					}
				}
			}
			else
			{
				if(this._completeAction != null)
				{
					this._completeAction();
				}
				this._iterator = null;
				landTransforms.Clear();
			}
		}
	}
}
