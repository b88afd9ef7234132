// Stands in for the DOTween tween library's scene components: DOTweenAnimation (one tween set up
// in its fields) and DOTweenPath (moves the object along waypoints). The scene builders fill the
// public fields as the inspector would.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public enum DOTweenAnimationType { LocalMove }

    // What the two components share: the tween's settings, autoplay, and playing or restarting it.
    public abstract class DOTweenComponent : MonoBehaviour
    {
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public bool autoPlay = true;
        public UnityEvent onComplete = new UnityEvent();
        public Tween tween;

        void Start() { if (autoPlay && tween == null) Create(); }
        void OnDestroy() { if (tween != null) tween.Kill(); }

        // the component's own tween, before the shared settings
        protected abstract Tween Build();

        void Create()
        {
            if (tween != null) tween.Kill();
            tween = Build();
            if (tween == null) return;
            tween.SetEase(easeType).OnComplete(() => onComplete.Invoke());
            tween.autoKill = false;
        }

        public void DOPlay()
        {
            if (tween == null || tween.killed) Create();
            else { tween.playing = true; TweenRunner.Add(tween); }
        }

        public void DORestart(bool fromHere = false)
        {
            if (tween == null || tween.killed) Create();
            else tween.Restart();
        }
    }

    public class DOTweenAnimation : DOTweenComponent
    {
        public DOTweenAnimationType animationType = DOTweenAnimationType.LocalMove;
        public Vector3 endValueV3;

        protected override Tween Build()
        {
            switch (animationType)
            {
                case DOTweenAnimationType.LocalMove: return transform.DOLocalMove(endValueV3, duration);
            }
            return null;
        }
    }

    // Moves the object from where it is through the waypoints (world positions, or local ones when
    // isLocal), at an even speed along the whole path.
    public class DOTweenPath : DOTweenComponent
    {
        public List<Vector3> wps = new List<Vector3>();
        public bool isLocal;

        protected override Tween Build() => TweenRunner.Add(new PathTween { target = transform, owner = this, duration = duration });

        sealed class PathTween : Tween
        {
            internal DOTweenPath owner;
            readonly List<Vector3> pts = new List<Vector3>();
            readonly List<float> dist = new List<float>();

            Vector3 Pos
            {
                get { var t = owner.transform; return owner.isLocal ? t.localPosition : t.position; }
                set { var t = owner.transform; if (owner.isLocal) t.localPosition = value; else t.position = value; }
            }

            internal override void Begin()
            {
                pts.Clear(); dist.Clear();
                pts.Add(Pos); dist.Add(0);
                foreach (var w in owner.wps)
                {
                    Vector3 l = pts[pts.Count - 1];
                    float dx = w.x - l.x, dy = w.y - l.y, dz = w.z - l.z;
                    dist.Add(dist[dist.Count - 1] + (float)Math.Sqrt(dx * dx + dy * dy + dz * dz));
                    pts.Add(w);
                }
            }

            internal override void Apply(float p, int loop)
            {
                float total = dist[dist.Count - 1], d = p * total;
                Vector3 v = pts[pts.Count - 1];
                for (int i = 1; i < pts.Count; i++)
                {
                    if (d > dist[i] && i < pts.Count - 1) continue;
                    float seg = dist[i] - dist[i - 1], f = seg > 0 ? (d - dist[i - 1]) / seg : 1;
                    Vector3 a = pts[i - 1], b = pts[i];
                    v = new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
                    break;
                }
                Pos = v;
            }
        }
    }
}
