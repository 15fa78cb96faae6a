/*
 * Road chunk that exposes its road and difficulty, fans out its bolt collectibles on enable, and
 * offers an editor command that snaps top-level subitems onto the road spline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Games.Runner {
	public class RunnerChunk : RunnerSpawnServiceItem {
		[SerializeField] private RunnerRoad road;
		[SerializeField] private int _difficulty;

		public RunnerRoad Road {
			get { return road; }
		}

		public int Difficulty {
			get { return _difficulty; }
		}

		private void OnEnable() {
			List<CollectedItemController> container =
				GetComponentsInChildren<CollectedItemController>().ToList().FindAll(obj => obj.Type == CollectedItemType.Bolt)
					.OrderByDescending(bolt => Vector3.Distance(_dockPoint.position, bolt.transform.position))
					.ToList();
			// Bolts are sorted farthest from the dock point first, and each is turned a further 20
			// degrees on top of its current rotation: the first is unchanged and the third gets
			// -40.
			for (int i = 0; i < container.Count; i++) {
				container[i].transform.localRotation *= Quaternion.Euler(0, -20 * i, 0);
			}
		}

		#region Editor

		[ContextMenu("Apply objects to spline")]
		private void ApplyObjectsToSpline() {
			subItems.ForEach(obj => {
				// GetComponentsInParent includes the object itself, so this keeps only subitems
				// with no subitem ancestor.
				if (!obj.GetComponentsInParent<RunnerSpawnServiceSubitem>().Any(parent => parent != obj)) {
					List<float> splineParams = new List<float>();
					float sampleParam = 0;
					// Samples the spline every 0.1/Length in parameter, for example every 0.002
					// for length 50, then picks the sample nearest the object and lifts the object
					// 0.07 above the road.
					while (sampleParam <= 1.0f) {
						splineParams.Add(sampleParam);
						sampleParam += 0.1f / this.road.RoadSpline.Length;
					}

					float nearestParam = splineParams.OrderBy(paramIter =>
						Vector3.Distance(road.RoadSpline.GetPositionOnSpline(paramIter), obj.transform.position)).First();
					obj.transform.position =
						this.road.RoadSpline.GetPositionOnSpline(nearestParam) + Vector3.up * 0.07f;
					obj.transform.rotation =
						this.road.RoadSpline.GetOrientationOnSpline(nearestParam);
				}
			});
		}

		#endregion
	}
}
