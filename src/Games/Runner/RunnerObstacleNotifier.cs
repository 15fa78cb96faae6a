/*
 * Notifies its list of obstacle receivers each time a collider tagged RunnerPlayer enters this
 * object's trigger.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using System.Linq;

namespace Games.Runner
{
    public class RunnerObstacleNotifier : MonoBehaviour, INotifier
    {
        [SerializeField] List<RunnerObstacleNotifyReciever> recievers;

        /// <summary>
        /// Builds a new list on every read.
        /// </summary>
        public List<INotifiable> Recievers {  get { return recievers.Cast<INotifiable>().ToList(); } }

        private void OnTriggerEnter(Collider other)
        {
            // Each entry notifies again, so re-entering the trigger repeats the notification.
            if (other.tag == "RunnerPlayer")
            {
                NotifyRecievers();
            }
        }

        public void NotifyRecievers()
        {
            // Unassigned list entries are skipped.
            Recievers.FindAll((obj) => obj != null).ForEach((reciever) =>
            {
                reciever.Notify();
            });
        }
    }
}
