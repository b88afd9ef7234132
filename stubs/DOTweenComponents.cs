// Stands in for the DOTween tween library's scene components: DOTweenAnimation (one tween set up
// in its fields) and DOTweenPath (moves the object along waypoints). The scene builders fill the
// public fields as the inspector would.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum DOTweenAnimationType { Move, LocalMove, Rotate, Scale, AnchorPos, Color, Fade, PunchPosition, PunchRotation, PunchScale, Text }

    // What the two components share: the tween's settings, autoplay, and playing or restarting it.
    public abstract class DOTweenComponent : MonoBehaviour
    {
        public float duration = 1, delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public bool isRelative, autoPlay = true;
        public UnityEvent onStart = new UnityEvent(), onComplete = new UnityEvent();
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
            tween.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetRelative(isRelative)
              .OnStart(() => onStart.Invoke()).OnComplete(() => onComplete.Invoke());
            tween.autoKill = false;
        }

        public void DOPlay()
        {
            if (tween == null || tween.killed) Create();
            else { tween.playing = true; TweenRunner.Add(tween); }
        }

        // fromHere: a relative tween is built again from the object's current state.
        public void DORestart(bool fromHere = false)
        {
            if ((fromHere && isRelative) || tween == null || tween.killed) Create();
            else tween.Restart();
        }
    }

    public class DOTweenAnimation : DOTweenComponent
    {
        public DOTweenAnimationType animationType = DOTweenAnimationType.Move;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Color endValueColor = new Color(1, 1, 1, 1);
        public string endValueString = "";

        protected override Tween Build()
        {
            Transform t = transform;
            Graphic g = GetComponent<Graphic>();
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            Tweener tw = null;
            switch (animationType)
            {
                case DOTweenAnimationType.Move: tw = t.DOMove(endValueV3, duration); break;
                case DOTweenAnimationType.LocalMove: tw = t.DOLocalMove(endValueV3, duration); break;
                case DOTweenAnimationType.Rotate: tw = t.DORotate(endValueV3, duration); break;
                case DOTweenAnimationType.Scale: tw = t.DOScale(endValueV3, duration); break;
                case DOTweenAnimationType.AnchorPos:
                    if (t is RectTransform rt) tw = rt.DOAnchorPos(new Vector2(endValueV3.x, endValueV3.y), duration);
                    break;
                case DOTweenAnimationType.Color:
                    if (g != null) tw = g.DOColor(endValueColor, duration); else if (sr != null) tw = sr.DOColor(endValueColor, duration);
                    break;
                case DOTweenAnimationType.Fade:
                    if (g != null) tw = g.DOFade(endValueFloat, duration); else if (sr != null) tw = sr.DOFade(endValueFloat, duration);
                    break;
                case DOTweenAnimationType.PunchPosition: tw = t.DOPunchPosition(endValueV3, duration); break;
                case DOTweenAnimationType.PunchRotation: tw = t.DOPunchRotation(endValueV3, duration); break;
                case DOTweenAnimationType.PunchScale: tw = t.DOPunchScale(endValueV3, duration); break;
                case DOTweenAnimationType.Text:
                    Text txt = GetComponent<Text>();
                    if (txt != null) tw = txt.DOText(endValueString, duration);
                    break;
            }
            return tw;
        }
    }

    // Moves the object from where it is through the waypoints (world positions, or local ones when
    // isLocal; offsets from the start when isRelative), at an even speed along the whole path.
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
                Vector3 s = Pos;
                pts.Add(s); dist.Add(0);
                foreach (var w in owner.wps)
                {
                    Vector3 q = relative ? new Vector3(s.x + w.x, s.y + w.y, s.z + w.z) : w;
                    Vector3 l = pts[pts.Count - 1];
                    float dx = q.x - l.x, dy = q.y - l.y, dz = q.z - l.z;
                    dist.Add(dist[dist.Count - 1] + (float)Math.Sqrt(dx * dx + dy * dy + dz * dz));
                    pts.Add(q);
                }
            }

            internal override void Apply(float p, int loop)
            {
                if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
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
                if (loopType == LoopType.Incremental && loop > 0)
                {
                    Vector3 a = pts[0], b = pts[pts.Count - 1];
                    v = new Vector3(v.x + (b.x - a.x) * loop, v.y + (b.y - a.y) * loop, v.z + (b.z - a.z) * loop);
                }
                Pos = v;
            }
        }
    }
}
