// Stand-in for the ARCore SDK and the device's ARCore service, which need a phone: the host sets the session's status
// and the planes that the device has detected, and a ray from the main camera meets those planes with real geometry.
// DetectedPlaneVisualizer stands in for the SDK's plane drawer: nothing is drawn here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GoogleARCore
{
    public enum SessionStatus { Initializing, Tracking, LostTracking, NotTracking, FatalError, ErrorPermissionNotGranted }

    public static class SessionStatusExtensions
    {
        public static bool IsError(this SessionStatus status) => status >= SessionStatus.FatalError;
    }

    public enum TrackingState { Tracking, Paused, Stopped }

    public enum TrackableQueryFilter { All }

    public enum TrackableHitFlags { PlaneWithinPolygon }

    public struct Pose
    {
        public Vector3 position;
        public Quaternion rotation;
        public Pose(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }
    }

    public static class Session
    {
        public static SessionStatus Status = SessionStatus.Tracking;
        public static readonly List<DetectedPlane> detectedPlanes = new List<DetectedPlane>();

        public static void GetTrackables<T>(List<T> trackables, TrackableQueryFilter filter) where T : Trackable
        {
            trackables.Clear();
            trackables.AddRange(detectedPlanes.OfType<T>());
        }
    }

    public class Trackable
    {
        public TrackingState TrackingState = TrackingState.Tracking;

        public Anchor CreateAnchor(Pose pose)
        {
            var anchor = new GameObject("Anchor");
            anchor.transform.position = pose.position;
            anchor.transform.rotation = pose.rotation;
            return anchor.AddComponent<Anchor>();
        }
    }

    public class Anchor : MonoBehaviour { }

    // A plane about its centre pose's up axis, ExtentX by ExtentZ metres.
    public class DetectedPlane : Trackable
    {
        public readonly Pose CenterPose;
        public readonly float ExtentX, ExtentZ;

        public DetectedPlane(Pose centerPose, float extentX, float extentZ)
        {
            CenterPose = centerPose;
            ExtentX = extentX;
            ExtentZ = extentZ;
        }
    }

    public struct TrackableHit
    {
        public Pose Pose { get; }
        public float Distance { get; }
        public Trackable Trackable { get; }
        public TrackableHit(Pose pose, float distance, Trackable trackable) { Pose = pose; Distance = distance; Trackable = trackable; }
    }

    public static class Frame
    {
        // The main camera's ray through the screen point against the tracked planes, either face: the nearest hit
        // inside a plane's extents, with the plane's rotation and the distance from the camera.
        public static bool Raycast(float x, float y, TrackableHitFlags filter, out TrackableHit hitResult)
        {
            hitResult = default;
            var ray = Camera.main.ScreenPointToRay(new Vector3(x, y, 0));
            var nearest = float.MaxValue;
            foreach (var plane in Session.detectedPlanes.Where(p => p.TrackingState == TrackingState.Tracking))
            {
                var rotation = plane.CenterPose.rotation;
                var normal = rotation * Vector3.up;
                var facing = Vector3.Dot(ray.direction, normal);
                if (Math.Abs(facing) < 1e-6f) continue;
                var distance = Vector3.Dot(plane.CenterPose.position - ray.origin, normal) / facing;
                var point = ray.origin + ray.direction * distance;
                var offset = point - plane.CenterPose.position;
                if (distance <= 0 || distance >= nearest
                    || Math.Abs(Vector3.Dot(offset, rotation * new Vector3(1, 0, 0))) > plane.ExtentX / 2
                    || Math.Abs(Vector3.Dot(offset, rotation * new Vector3(0, 0, 1))) > plane.ExtentZ / 2) continue;
                nearest = distance;
                hitResult = new TrackableHit(new Pose(point, rotation), distance, plane);
            }
            return hitResult.Trackable != null;
        }
    }
}

namespace GoogleARCore.Examples.Common
{
    public class DetectedPlaneVisualizer : MonoBehaviour { }
}
