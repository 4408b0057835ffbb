using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Runtime;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;

namespace JaldeMex.ProcessExpert.Utilities
{
    /// <summary>
    /// Searches the visual tree.
    /// </summary>
    public static class VisualTreeHelperEx
    {
        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            return FindVisualChildByName<T>(parent, null);
        }

        /// <summary>
        /// The first descendant of type T (with that name, when one is given), depth first.
        /// </summary>
        public static T FindVisualChildByName<T>(this DependencyObject parent, string name) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var typed = child as T;
                if (typed != null && (name == null || (child as FrameworkElement)?.Name == name))
                {
                    return typed;
                }

                var found = FindVisualChildByName<T>(child, name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// The nearest ancestor of type T with that name, or null.
        /// </summary>
        public static T FindVisualAncestorOfTypeByName<T>(this DependencyObject element, string name) where T : FrameworkElement
        {
            for (var current = element == null ? null : VisualTreeHelper.GetParent(element); current != null; current = VisualTreeHelper.GetParent(current))
            {
                var typed = current as T;
                if (typed != null && typed.Name == name)
                {
                    return typed;
                }
            }

            return null;
        }

        /// <summary>
        /// The nearest ancestor of type T, or null.
        /// </summary>
        public static T FindVisualAncestorOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var current = element == null ? null : VisualTreeHelper.GetParent(element); current != null; current = VisualTreeHelper.GetParent(current))
            {
                if (current is T typed)
                {
                    return typed;
                }
            }

            return null;
        }

        /// <summary>
        /// The element's offset within its nearest ancestor of type T (none when there is no such ancestor).
        /// </summary>
        public static Vector FindVisualOffsetAncestorOfType<T>(this FrameworkElement element) where T : Visual
        {
            var ancestor = FindVisualAncestorOfType<T>(element);
            return ancestor == null ? new Vector() : (Vector)element.TransformToAncestor(ancestor).Transform(new Point());
        }
    }

    /// <summary>
    /// The name of a property, from an expression that reads it (for change notifications).
    /// </summary>
    public static class Property<T>
    {
        public static string Name(Expression<Func<T>> property)
        {
            var member = property.Body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression does not read a property.", "property");
            }

            return member.Member.Name;
        }
    }

    /// <summary>
    /// Data contract serialization to and from bytes (clipboard data).
    /// </summary>
    public static class SerializationExtensions
    {
        public static byte[] DataContractSerializeToBinary(this object value, Type type)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractSerializer(type).WriteObject(stream, value);
                return stream.ToArray();
            }
        }

        public static T DataContractDeserializeFromBinary<T>(this byte[] data, IEnumerable<Type> knownTypes)
        {
            using (var stream = new MemoryStream(data))
            {
                return (T)new DataContractSerializer(typeof(T), knownTypes ?? new Type[0]).ReadObject(stream);
            }
        }
    }

    /// <summary>
    /// Frees the memory of closed work frames: after enough frames were closed, or the process uses
    /// more than the given share of the memory it may use, a full collection is induced.
    /// </summary>
    public static class GarbageCollectionHelper
    {
        private static readonly object Gate = new object();
        private static double maxMemoryShare = 0.6;
        private static int maxTransactions = 3;
        private static int openFrames;
        private static int closedSinceCollect;

        public static void Initialize(double maxMemoryForGcInduce, int maxTransactionForGcInduce)
        {
            maxMemoryShare = maxMemoryForGcInduce;
            maxTransactions = maxTransactionForGcInduce;
        }

        public static void AddWorkFrame()
        {
            lock (Gate)
            {
                openFrames++;
            }
        }

        public static void RemoveWorkFrame()
        {
            lock (Gate)
            {
                openFrames = Math.Max(0, openFrames - 1);
                closedSinceCollect++;
            }
        }

        /// <summary>
        /// Collects when forced or when the thresholds are passed.
        /// </summary>
        public static void Induce(bool force)
        {
            bool collect;
            lock (Gate)
            {
                long limit = Environment.Is64BitProcess ? long.MaxValue : 2L * 1024 * 1024 * 1024;
                collect = force || closedSinceCollect >= maxTransactions || GC.GetTotalMemory(false) > limit * maxMemoryShare;
                if (collect)
                {
                    closedSinceCollect = 0;
                }
            }

            if (collect)
            {
                GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
    }

    /// <summary>
    /// Lets go of what WPF keeps of a closed view: its bindings and data context.
    /// </summary>
    public static class WPFMemoryLeaksHelper
    {
        public static void CleanupPropertyChangeTrackerMemoryLeaks(DependencyObject element)
        {
            if (element == null)
            {
                return;
            }

            System.Windows.Data.BindingOperations.ClearAllBindings(element);
            var framework = element as FrameworkElement;
            if (framework != null)
            {
                framework.DataContext = null;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                CleanupPropertyChangeTrackerMemoryLeaks(VisualTreeHelper.GetChild(element, i));
            }
        }
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Extensions
{
    public static class WeakReferenceExtensions
    {
        /// <summary>
        /// The referenced object, or null once it was collected.
        /// </summary>
        public static T GetTarget<T>(this WeakReference<T> reference) where T : class
        {
            T target;
            return reference != null && reference.TryGetTarget(out target) ? target : null;
        }
    }

    /// <summary>
    /// Raises events with the handler read once, so a handler removed meanwhile is not a problem.
    /// </summary>
    public static class EventArgExtensions
    {
        public static void RaiseEventWithCustomArgs<T>(this T args, object sender, ref EventHandler<T> handler) where T : EventArgs
        {
            var current = handler;
            if (current != null)
            {
                current(sender, args);
            }
        }

        public static void RaiseEventWithEventArgs(this EventArgs args, object sender, ref EventHandler handler)
        {
            var current = handler;
            if (current != null)
            {
                current(sender, args);
            }
        }

        public static void RaiseEventWithEventArgs(this EventHandler handler, EventArgs args, object sender)
        {
            if (handler != null)
            {
                handler(sender, args);
            }
        }
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Comparers
{
    /// <summary>
    /// Orders types so that a type comes before the types it derives from (the most derived first).
    /// </summary>
    public class TypeComparer : IComparer<Type>
    {
        public static readonly TypeComparer Instance = new TypeComparer();

        public int Compare(Type x, Type y)
        {
            if (x == y)
            {
                return 0;
            }

            if (x == null || y == null)
            {
                return x == null ? 1 : -1;
            }

            if (x.IsAssignableFrom(y))
            {
                return 1;
            }

            return y.IsAssignableFrom(x) ? -1 : string.CompareOrdinal(x.FullName, y.FullName);
        }
    }
}
