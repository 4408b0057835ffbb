// The undo logs of the systems: per system, a stack of steps per caller (client frame). A step holds
// how to undo and redo one change; the pointer is the last step done, the steps after it can be redone.
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Notification;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    public class UndoRedoStep
    {
        public UndoRedoStep(Action undo, Action redo)
        {
            this.UndoAction = undo;
            this.RedoAction = redo;
        }

        public Action UndoAction { get; private set; }

        public Action RedoAction { get; private set; }
    }

    public class UndoRedoStack
    {
        private readonly List<UndoRedoStep> steps = new List<UndoRedoStep>();

        /// <summary>The last step done; null when nothing is left to undo.</summary>
        public UndoRedoStep Pointer { get; private set; }

        /// <summary>The step after <paramref name="step"/> (the first one when null); null at the end.</summary>
        public UndoRedoStep NextTo(UndoRedoStep step)
        {
            int next = step == null ? 0 : this.steps.IndexOf(step) + 1;
            return next < this.steps.Count ? this.steps[next] : null;
        }

        /// <summary>Adds a step done now: the steps that could be redone are dropped.</summary>
        public void Push(UndoRedoStep step)
        {
            int next = this.Pointer == null ? 0 : this.steps.IndexOf(this.Pointer) + 1;
            this.steps.RemoveRange(next, this.steps.Count - next);
            this.steps.Add(step);
            this.Pointer = step;
        }

        internal void Undo()
        {
            if (this.Pointer != null)
            {
                this.Pointer.UndoAction();
                int index = this.steps.IndexOf(this.Pointer);
                this.Pointer = index > 0 ? this.steps[index - 1] : null;
            }
        }

        internal void Redo()
        {
            var next = this.NextTo(this.Pointer);
            if (next != null)
            {
                next.RedoAction();
                this.Pointer = next;
            }
        }
    }

    /// <summary>The undo log of one system: a stack per caller.</summary>
    public class UndoRedoData
    {
        public IDictionary<Guid, UndoRedoStack> FrameStackMapping { get; } = new Dictionary<Guid, UndoRedoStack>();

        public void Record(Guid callerId, UndoRedoStep step)
        {
            UndoRedoStack stack;
            if (!this.FrameStackMapping.TryGetValue(callerId, out stack))
            {
                this.FrameStackMapping[callerId] = stack = new UndoRedoStack();
            }

            stack.Push(step);
        }

        public void Undo(Guid callerId)
        {
            UndoRedoStack stack;
            if (this.FrameStackMapping.TryGetValue(callerId, out stack))
            {
                stack.Undo();
            }
        }

        public void Redo(Guid callerId)
        {
            UndoRedoStack stack;
            if (this.FrameStackMapping.TryGetValue(callerId, out stack))
            {
                stack.Redo();
            }
        }

        /// <summary>Forgets the caller's steps (its frame saved or closed); removeFrame drops its stack too.</summary>
        public void ClearStackForFrame(Guid callerId, bool removeFrame)
        {
            if (removeFrame)
            {
                this.FrameStackMapping.Remove(callerId);
            }
            else if (this.FrameStackMapping.ContainsKey(callerId))
            {
                this.FrameStackMapping[callerId] = new UndoRedoStack();
            }
        }
    }

    /// <summary>The undo logs by system; a system has one once a step of it is recorded.</summary>
    public class UndoRedoServiceProvider
    {
        private readonly Dictionary<string, UndoRedoData> logs = new Dictionary<string, UndoRedoData>(StringComparer.OrdinalIgnoreCase);

        public UndoRedoData Get(string database)
        {
            UndoRedoData data;
            lock (this.logs)
            {
                return database != null && this.logs.TryGetValue(database, out data) ? data : null;
            }
        }

        /// <summary>
        /// When the class of <paramref name="command"/> is [Undoable] and not [SkipUndo]: once the
        /// transaction of <paramref name="context"/> commits, what it committed becomes one step of the
        /// caller's stack in the undo log of <paramref name="database"/> (in an editing session: what
        /// the job leaves in the edition once it is kept). Undoing the step puts back
        /// what its changes replaced, redoing applies them again, in the transaction that runs it.
        /// </summary>
        public void RecordOnCommit(object command, SvcExecutionContext context, string database)
        {
            Type type = command.GetType();
            if (!type.IsDefined(typeof(UndoableAttribute), true) || type.IsDefined(typeof(SkipUndoAttribute), false))
            {
                return;
            }

            Action<IList<EntityChange>> record = kept => this.GetOrCreate(database).Record(context.Info.InvocationInfo.CallerId, new UndoRedoStep(() => Context.Current.Restore(kept, true), () => Context.Current.Restore(kept, false)));
            var edition = EditingSession.Find(context.Info.InvocationInfo.InMemoryLongEditionId);
            if (edition != null)
            {
                // An editing session commits no job: the step is what the job leaves in the edition.
                edition.Kept = record;
                return;
            }

            var changes = new List<EntityChange>();
            EventHandler<CommittedEventArgs> committed = (sender, e) =>
            {
                if (e.Context == context.DataProvider)
                {
                    changes.AddRange(e.Changes);
                }
            };
            Context.CommittedChanges += committed;
            context.ExecuteOnTransactionEnd(() => Context.CommittedChanges -= committed);
            context.ExecuteIfTransactionCommitted(() =>
            {
                if (changes.Count > 0)
                {
                    record(changes);
                }
            });
        }

        public UndoRedoData GetOrCreate(string database)
        {
            lock (this.logs)
            {
                UndoRedoData data;
                if (!this.logs.TryGetValue(database, out data))
                {
                    this.logs[database] = data = new UndoRedoData();
                }

                return data;
            }
        }
    }
}
