// Stand-in of the Unity engine: 2D physics with boxes only (bodies under gravity, solid colliders
// that stop them, trigger messages, OverlapCircle) and the layer names of
// ProjectSettings/TagManager.asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;

        /// <summary>The body that moves it: its own object's, else the nearest parent's.</summary>
        internal Rigidbody2D body
        {
            get
            {
                for (Transform t = transform; t; t = t.parent)
                {
                    if (t.gameObject.GetComponent<Rigidbody2D>() is Rigidbody2D found)
                    {
                        return found;
                    }
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 min => new Vector2(transform.position.x - size.x / 2, transform.position.y - size.y / 2);
        internal Vector2 max => new Vector2(transform.position.x + size.x / 2, transform.position.y + size.y / 2);

        internal bool Overlaps(BoxCollider2D other) =>
            min.x < other.max.x && other.min.x < max.x && min.y < other.max.y && other.min.y < max.y;
    }

    public static class Physics2D
    {
        const float gravity = -9.81f;
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Engine.Live<BoxCollider2D>().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0
                && Math.Pow(Math.Clamp(point.x, c.min.x, c.max.x) - point.x, 2) + Math.Pow(Math.Clamp(point.y, c.min.y, c.max.y) - point.y, 2) <= radius * radius);

        internal static void Step()
        {
            List<BoxCollider2D> colliders = Engine.Live<BoxCollider2D>();
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
            {
                // Velocity changes only through gravity and push-outs. There is no mass, drag,
                // friction or bounce as in Unity.
                body.velocity.y += gravity * body.gravityScale * Time.deltaTime;
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                foreach (BoxCollider2D own in colliders.Where(c => !c.isTrigger && c.body == body))
                {
                    foreach (BoxCollider2D solid in colliders.Where(c => !c.isTrigger && c.body != body && own.Overlaps(c)))
                    {
                        // Solids stop the body but send no OnCollisionEnter2D or other collision
                        // message, unlike Unity.
                        PushOut(body, own, solid);
                    }
                }
            }

            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && (a.body || b.body) && a.body != b.body && a.Overlaps(b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in now)
            {
                Message(a, b, touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in touching.Where(pair => !now.Contains(pair)))
            {
                Message(a, b, "OnTriggerExit2D");
            }
            touching = now;
        }

        /// <summary>Out of the solid along the shallower side; the body stops on that axis.</summary>
        static void PushOut(Rigidbody2D body, BoxCollider2D own, BoxCollider2D solid)
        {
            float left = own.max.x - solid.min.x, right = solid.max.x - own.min.x;
            float down = own.max.y - solid.min.y, up = solid.max.y - own.min.y;
            float x = left < right ? -left : right, y = down < up ? -down : up;
            if (Math.Abs(x) < Math.Abs(y))
            {
                body.transform.position += new Vector3(x, 0);
                body.velocity.x = 0;
            }
            else
            {
                body.transform.position += new Vector3(0, y);
                body.velocity.y = 0;
            }
        }

        static void Message(BoxCollider2D a, BoxCollider2D b, string message)
        {
            foreach ((BoxCollider2D self, BoxCollider2D other) in new[] { (a, b), (b, a) })
            {
                if (self && other && self.gameObject.activeInHierarchy)
                {
                    self.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Engine.Call(s, message, other));
                }
            }
        }
    }

    public struct LayerMask
    {
        static string[] names;

        public static int NameToLayer(string layerName)
        {
            // The layer names are read once from ProjectSettings/TagManager.asset beside the
            // program, whereas Unity has them built in.
            names ??= File.ReadLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))
                .SkipWhile(line => line.Trim() != "layers:").Skip(1).TakeWhile(line => line.TrimStart().StartsWith("-"))
                .Select(line => line.Trim().TrimStart('-').Trim()).ToArray();
            return Array.IndexOf(names, layerName);
        }

        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(NameToLayer).Where(layer => layer >= 0).Aggregate(0, (mask, layer) => mask | 1 << layer);
    }
}
