// Stand-in for the engine's trigger events: OnTriggerEnter/OnTriggerExit checked after each fixed step.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        struct Contact
        {
            public Collider trigger;
            public Collider other;
            public GameObject triggerObject;
            public GameObject otherObject;
        }

        static bool subscribed;
        static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();
        static List<long> order = new List<long>();

        internal static void Ensure()
        {
            if (subscribed)
                return;
            subscribed = true;
            Host.FixedStepped += Step;
            Host.WorldReset += Reset;
        }

        static void Reset()
        {
            contacts.Clear();
            order.Clear();
        }

        static long Key(Collider a, Collider b)
        {
            int ia = a.GetInstanceID();
            int ib = b.GetInstanceID();
            if (ia > ib)
            {
                int swap = ia;
                ia = ib;
                ib = swap;
            }
            return ((long)ia << 32) | (uint)ib;
        }

        // A pair needs a trigger on one side and a body on at least one side, not the same body.
        static bool CanTouch(Collider a, Collider b)
        {
            if (!a.isTrigger && !b.isTrigger)
                return false;
            if (a.gameObject == b.gameObject)
                return false;
            Rigidbody ra = a.attachedRigidbody;
            Rigidbody rb = b.attachedRigidbody;
            if (ra == null && rb == null)
                return false;
            return ra == null || rb == null || ra != rb;
        }

        /// <summary>
        /// Only enter and exit are sent here: unlike the engine, no OnTriggerStay is sent for a
        /// pair that keeps touching over a fixed step, and overlap is judged from each collider's
        /// box rather than its real shape.
        /// </summary>
        static void Step()
        {
            List<Collider> live = new List<Collider>();
            List<OrientedBox> boxes = new List<OrientedBox>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c == null || !c.enabled || !c.gameObject.activeInHierarchy)
                    continue;
                live.Add(c);
                boxes.Add(c.WorldBox());
            }

            Dictionary<long, Contact> now = new Dictionary<long, Contact>();
            List<long> nowOrder = new List<long>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i];
                    Collider b = live[j];
                    if (!CanTouch(a, b) || !boxes[i].Intersects(boxes[j]))
                        continue;
                    if (!a.isTrigger)
                    {
                        Collider swap = a;
                        a = b;
                        b = swap;
                    }
                    long key = Key(a, b);
                    if (now.ContainsKey(key))
                        continue;
                    Contact contact = contacts.ContainsKey(key) ? contacts[key] : new Contact
                    {
                        trigger = a,
                        other = b,
                        triggerObject = a.gameObject,
                        otherObject = b.gameObject
                    };
                    now[key] = contact;
                    nowOrder.Add(key);
                }
            }

            List<Contact> ended = new List<Contact>();
            foreach (long key in order)
            {
                if (!now.ContainsKey(key))
                    ended.Add(contacts[key]);
            }
            List<Contact> started = new List<Contact>();
            foreach (long key in nowOrder)
            {
                if (!contacts.ContainsKey(key))
                    started.Add(now[key]);
            }

            contacts = now;
            order = nowOrder;

            foreach (Contact c in ended)
            {
                Send(c.triggerObject, "OnTriggerExit", c.other);
                Send(c.otherObject, "OnTriggerExit", c.trigger);
            }
            foreach (Contact c in started)
            {
                Send(c.triggerObject, "OnTriggerEnter", c.other);
                Send(c.otherObject, "OnTriggerEnter", c.trigger);
            }
        }

        static void Send(GameObject target, string message, Collider other)
        {
            if (target == null || !target.activeInHierarchy)
                return;
            target.CallEvent(message, other);
        }
    }
}
