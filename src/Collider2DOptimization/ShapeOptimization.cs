using System;
using System.Collections.Generic;
using UnityEngine;

namespace Collider2DOptimization {
    /// <summary>
    /// Caches the collider's original paths once, so every tolerance change simplifies from the
    /// untouched shape. A tolerance of 0 or less restores the original.
    /// </summary>
    [RequireComponent(typeof(PolygonCollider2D))]
    [AddComponentMenu("2D Collider Optimization/ Polygon Collider Optimizer")]
    public class PolygonColliderOptimizer : MonoBehaviour {
        public double tolerance; //set this to whatever you want, starting at 0 is nice though to see the max detail of the orginal path
        PolygonCollider2D coll;
        List<List<Vector2>> originalPaths = new List<List<Vector2>>();

        void OnValidate() {
            // Paths are read only while coll is unset, and the cached copies are reused from then
            // on.
            if (coll == null) {
                coll = GetComponent<PolygonCollider2D>();
                for (int i = 0; i < coll.pathCount; i++) {
                    List<Vector2> l = new List<Vector2>(coll.GetPath(i));
                    originalPaths.Add(l);
                }
            }
            if (tolerance <= 0) {
                for (int i = 0; i < originalPaths.Count; i++) {
                    List<Vector2> l = originalPaths[i];
                    coll.SetPath(i, l.ToArray());
                }
            }
            else {
                for (int i = 0; i < originalPaths.Count; i++) {
                    List<Vector2> l = originalPaths[i];
                    l = ShapeOptimizationHelper.DouglasPeuckerReduction(l, tolerance);
                    coll.SetPath(i, l.ToArray());
                }
            }
        }
    }
    public static class ShapeOptimizationHelper {
        /// <summary>
        /// First initiates Douglas-PeuckerReduction
        /// </summary>
        public static List<Vector2> DouglasPeuckerReduction(List<Vector2> Points, double Tolerance) {
            // Null or fewer than three points are returned as the same list, unsimplified.
            if (Points == null || Points.Count < 3)
                return Points;

            Int32 firstPoint = 0;
            Int32 lastPoint = Points.Count - 1;
            List<Int32> pointIndexsToKeep = new List<Int32>();

            //Add the first and last index to the keepers
            pointIndexsToKeep.Add(firstPoint);
            // The first and last indices are always kept.
            pointIndexsToKeep.Add(lastPoint);

            //The first and the last point cannot be the same
            while (Points[firstPoint].Equals(Points[lastPoint])) {
                lastPoint--;
            }

            DouglasPeuckerReductionRecursive(Points, firstPoint, lastPoint, Tolerance, ref pointIndexsToKeep);

            List<Vector2> returnPoints = new List<Vector2>();
            // Indices are collected in recursion order, and sorting restores path order.
            pointIndexsToKeep.Sort();
            foreach (int index in pointIndexsToKeep) {
                returnPoints.Add(Points[index]);
            }

            return returnPoints;
        }

        /// <summary>
        /// Douglas-Peucker algorithm
        /// </summary>
        static void DouglasPeuckerReductionRecursive(List<Vector2> points, Int32 firstPoint, Int32 lastPoint, double tolerance, ref List<Int32> pointIndexsToKeep) {
            double maxDistance =  0;
            Int32 indexFarthest = 0;

            for (Int32 index = firstPoint; index < lastPoint; index++) {
                double Distance = PerpendicularDistance(points[firstPoint], points[lastPoint], points[index]);
                if (Distance > maxDistance) {
                    maxDistance = Distance;
                    indexFarthest = index;
                }
            }

            // Keeps the farthest point beyond tolerance, then splits the span there and simplifies
            // both halves.
            if (maxDistance > tolerance && indexFarthest != 0) {
                //Add the largest point that exceeds the tolerance
                pointIndexsToKeep.Add(indexFarthest);

                DouglasPeuckerReductionRecursive(points, firstPoint, indexFarthest, tolerance, ref pointIndexsToKeep);
                DouglasPeuckerReductionRecursive(points, indexFarthest, lastPoint, tolerance, ref pointIndexsToKeep);
            }
        }

        /// <summary>
        /// The distance of a point from a line made from point1 and point2.
        /// </summary>
        public static double PerpendicularDistance(Vector2 Point1, Vector2 Point2, Vector2 Point) {
            //Area = |(1/2)(x1y2 + x2y3 + x3y1 - x2y1 - x3y2 - x1y3)|   *Area of triangle
            //Base = v((x1-x2)²+(y1-y2)²)                               *Base of Triangle*
            //Area = .5*Base*H                                          *Solve for height
            //Height = Area/.5/Base

            double area = Mathf.Abs(0.5f * (Point1.x * Point2.y + Point2.x * Point.y + Point.x * Point1.y - Point2.x * Point1.y - Point.x * Point2.y - Point1.x * Point.y));
            double bottom = Math.Sqrt(Mathf.Pow(Point1.x - Point2.x, 2) + Math.Pow(Point1.y - Point2.y, 2));
            // For (0,0), (4,0) and (2,3): area 6, base 4, height 6 / 4 × 2 = 3.
            double height = area / bottom * 2;
            return height;
        }
    }
}
