/*
 * The blocks that stopped: a block whose input was empty or of the wrong type, whose entry threw, or
 * that the graph could not set up. Each stop is recorded and logged once, however often it recurs;
 * the chain after the block does not run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Obvobex.Vizio.Runtime
{
    public static class BrokenBlocks
    {
        public static readonly List<KeyValuePair<LogicBlock, string>> Blocks = new List<KeyValuePair<LogicBlock, string>>();

        public static void Add(LogicBlock block, string message)
        {
            if (Blocks.Exists(b => b.Key == block && b.Value == message))
                return;
            Blocks.Add(new KeyValuePair<LogicBlock, string>(block, message));
            Debug.LogWarning("Vizio: " + (block == null ? "graph" : block.GetType().Name) + " stopped: " + message);
        }
    }
}
