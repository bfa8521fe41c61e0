using UnityEngine;

namespace Cinemachine.Utility
{
    public static class UnityQuaternionExtensions
    {
        //  Spherically interpolate between 2 quaternions in a plane
        //  Returns another quaternion.
        //    qA: from quaternion
        //    qB: to quaternion
        //    t: interpolate [0,1]
        //    up: the axis to constrain rotations to
        public static Quaternion SlerpWithReferenceUp(Quaternion qA, Quaternion qB, float t, Vector3 up)
        {
            // Both forward directions are flattened onto the plane normal to up, so the shared
            // frame ignores any pitch out of that plane.
            Vector3 dirA = (qA * Vector3.forward).ProjectOntoPlane(up);
            Vector3 dirB = (qB * Vector3.forward).ProjectOntoPlane(up);
            // If either forward lies along up there is no heading in the plane, so a plain slerp
            // is used instead.
            if (dirA.AlmostZero() || dirB.AlmostZero())
                return Quaternion.Slerp(qA, qB, t);
            var orientA = Quaternion.LookRotation(dirA, up);
            // Both rotations are expressed relative to A's flattened heading, so the Euler angles
            // below are measured in a frame aligned with up.
            Quaternion dFromA = Quaternion.Inverse(orientA) * qA;
            Quaternion dFromTarget = Quaternion.Inverse(orientA) * qB;
            Vector3 eA = dFromA.eulerAngles;
            Vector3 eB = dFromTarget.eulerAngles;
            // LerpAngle takes the shorter way round each axis; for example, going from 350 to 10
            // at t = 0.5 gives 0, not 180.
            return orientA * Quaternion.Euler(
                Mathf.LerpAngle(eA.x, eB.x, t),
                Mathf.LerpAngle(eA.y, eB.y, t),
                Mathf.LerpAngle(eA.z, eB.z, t));
        }
        
        /// <summary>Normalize a quaternion</summary>
        /// <param name="q">The quaternion to normalize</param>
        /// <returns>The normalized quaternion</returns>
        public static Quaternion Normalized(this Quaternion q)
        {
            // The quaternion is treated as a 4-vector and scaled to unit length, so it stays a
            // valid rotation after accumulated float error.
            Vector4 v = new Vector4(q.x, q.y, q.z, q.w).normalized;
            return new Quaternion(v.x, v.y, v.z, v.w);
        }

        /// <summary>Given a rotation, find a pan and tilt setting to make the
        /// item face along the new forward vector.  The resulting pan/tilt
        /// setting does not include any roll.
        /// Results are undefined if the desired orientation has a roll component.</summary>
        /// <param name="orient">The orientation from which to start</param>
        /// <param name="lookAtDir">The desired orientation expressed as a direction to look in, in worldspace</param>
        /// <param name="worldUp">The worldspace up (normally Vector3.up).</param>
        /// <returns>Pan and tilt angles that will orient in the desired direction
        /// in a coordinate frame where worldUp is defined as being up.</returns>
        public static Vector2 GetCameraRotationToTarget(
            this Quaternion orient, Vector3 lookAtDir, Vector3 worldUp)
        {
            // A zero direction has no heading, so no rotation is reported.
            if (lookAtDir.AlmostZero())
                return Vector2.zero;

            // From here on, work in orient's local frame, so forward and right are the object's
            // own axes.
            Quaternion q = Quaternion.Inverse(orient);
            Vector3 up = q * worldUp;
            lookAtDir = q * lookAtDir;

            // Tilt
            float tilt = 0;
            Vector3 projected = lookAtDir.ProjectOntoPlane(up);
            if (!projected.AlmostZero())
            {
                Vector3 noTiltVector = Vector3.forward.ProjectOntoPlane(up);
                // Local forward lies along up, so another reference axis has to serve as the
                // zero-angle direction, picked by which way forward points along up.
                if (noTiltVector.AlmostZero())
                {
                    if (Vector3.Dot(Vector3.forward, up) > 0)
                        noTiltVector = Vector3.down.ProjectOntoPlane(up);
                    else
                        noTiltVector = Vector3.up.ProjectOntoPlane(up);
                }
                // This is the signed angle about up from the reference direction to the target's
                // in-plane direction.
                tilt = noTiltVector.SignedAngle(projected, up);
            }

            // Pan
            // Rotate the reference frame by the tilt so that we can find the pan angle
            // in that space
            q = Quaternion.AngleAxis(tilt, up);
            Vector3 axis = q * Vector3.right;
            Vector3 viewDir = q * Vector3.forward;
            // Measured about the right axis after turning by the first angle, this gives the
            // remaining out-of-plane angle.
            float pan = viewDir.SignedAngle(lookAtDir, axis);
            return new Vector2(pan, tilt);
        }

        /// <summary>Given a pan and tilt setting, get a quaternion that represents
        /// the corresponding rotation, in a frame where a give worldspace up is known.</summary>
        /// <param name="orient">The orientation to which the rotation is applied.</param>
        /// <param name="rot">The rotation in degrees: x is applied about the right axis,
        /// y about worldUp.</param>
        /// <param name="worldUp">Which worldspace direction is to be considered as
        /// "up" in the output frame.</param>
        /// <returns>Quaternion that expresses the provided rotation
        /// in the provided up frame.</returns>
        public static Quaternion ApplyCameraRotation(
            this Quaternion orient, Vector2 rot, Vector3 worldUp)
        {
            Quaternion q1 = Quaternion.AngleAxis(rot.x, Vector3.right);
            // y is applied about world up on the left and x about orient's local right on the
            // right, so neither adds roll.
            return Quaternion.AngleAxis(rot.y, worldUp) * orient * q1;
        }
    }
}
