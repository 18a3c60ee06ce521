// Stand-in for the Greyman off-screen indicator asset: keeps the set of targets that get an
// edge-of-screen marker; draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Greyman
{
    public class OffScreenIndicator : MonoBehaviour
    {
        public HashSet<Transform> targets = new HashSet<Transform>();

        public void AddIndicator(Transform target, int indicatorID)
        {
            targets.Add(target);
        }

        public void RemoveIndicator(Transform target)
        {
            targets.Remove(target);
        }
    }
}
