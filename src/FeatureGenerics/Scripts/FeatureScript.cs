using System;
using System.Collections.Generic;
using System.Data;
using CommLayer;
using CommLayerInterface;
using NetworkLayout;
using Utility.Operations;

namespace FeatureGenerics.Scripts
{
    /// <summary>Base of a feature's device script: its tables, its action queue and memory bank access.</summary>
    public abstract class FeatureScript
    {
        /// <summary>Offset of a memory bank's lock byte.</summary>
        private const byte LockByteOffset = 0x02;

        /// <summary>Lock byte value that unlocks a memory bank for writing.</summary>
        private const byte UnlockValue = 0x55;

        /// <summary>Lock byte value that locks a memory bank again.</summary>
        private const byte LockValue = 0x00;

        private readonly ICommunicationManager commManager;
        private readonly Queue<QueuedAction> actions = new Queue<QueuedAction>();
        private bool running;

        /// <summary>Constructs a <see cref="FeatureScript"/> instance.</summary>
        ///
        /// <param name="commManager">          Communication manager to route actions</param>
        protected FeatureScript(ICommunicationManager commManager)
        {
            this.commManager = commManager;
        }

        /// <summary>The feature's tables by key.</summary>
        public Dictionary<string, DataTable> FeatureData { get; } = new Dictionary<string, DataTable>();

        /// <summary>The memory banks that the script reads and writes.</summary>
        public abstract List<ushort> UsedMemoryBanks();

        /// <summary>Queues an action; actions run one at a time in the order queued.</summary>
        ///
        /// <param name="action">   Action to run</param>
        /// <param name="key">      Key of the table the action belongs to</param>
        /// <param name="status">   Whether the action reads or writes</param>
        /// <param name="node">     Target node</param>
        protected void QueueAction(Action action, string key, ReadWriteStatus status, NetworkNode node)
        {
            lock (actions)
            {
                actions.Enqueue(new QueuedAction(action, key, status, node));
                if (running)
                {
                    // The action that runs now, or the thread that runs it, takes this one in turn.
                    return;
                }
                running = true;
            }
            while (true)
            {
                QueuedAction next;
                lock (actions)
                {
                    if (actions.Count == 0)
                    {
                        running = false;
                        return;
                    }
                    next = actions.Dequeue();
                }
                next.Action();
            }
        }

        /// <summary>Reads bytes of a memory bank and hands the reply to handler.</summary>
        protected void ReadMemoryBank(ushort bank, byte offset, byte length, Action<CommunicationMessage> handler, NetworkNode node)
        {
            commManager.ReadMemoryBank(node, bank, offset, length, handler);
        }

        /// <summary>Writes bytes into a memory bank.</summary>
        protected void WriteMemoryBank(ushort bank, byte offset, byte[] data, NetworkNode node)
        {
            commManager.WriteMemoryBank(node, bank, offset, data);
        }

        /// <summary>Unlocks a memory bank for writing.</summary>
        protected void UnlockMemoryBank(ushort bank, NetworkNode node)
        {
            WriteMemoryBank(bank, LockByteOffset, new[] { UnlockValue }, node);
        }

        /// <summary>Locks a memory bank against writing.</summary>
        protected void LockMemoryBank(ushort bank, NetworkNode node)
        {
            WriteMemoryBank(bank, LockByteOffset, new[] { LockValue }, node);
        }

        /// <summary>A queued action with the key, direction and node it was queued for.</summary>
        private sealed class QueuedAction
        {
            public QueuedAction(Action action, string key, ReadWriteStatus status, NetworkNode node)
            {
                Action = action;
                Key = key;
                Status = status;
                Node = node;
            }

            public Action Action { get; }
            public string Key { get; }
            public ReadWriteStatus Status { get; }
            public NetworkNode Node { get; }
        }
    }
}
