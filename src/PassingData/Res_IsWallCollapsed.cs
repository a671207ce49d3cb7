using UnityEngine;
using System.Collections.Generic;

namespace PassingData {
    /// <summary>
    /// Result holder; reference fields stay null until a producer assigns them.
    /// </summary>
    public class Res_IsWallCollapsed {
        public bool collapsed;
        public List<Vector3> nextPositions;
        public Vector3 failedPoint; // point for zombie go through
    }
}
