/*
 * Walks a PackNode tree depth-first, left child before right, without recursion, and returns one
 * occupied node per Traverse call, then null once the walk is done. The stack and the current node
 * keep the position between calls, so one instance serves a single pass.
 */
using System.Collections.Generic;

// === INSERTED BY SHARPKIT === //
namespace AccessPack
{// === END INSERTED BY SHARPKIT === //
	
public class PackTraverse {
	private Stack<PackNode> nodeStack;
	private PackNode node;
	
	public PackTraverse(PackNode _node) {
		nodeStack = new Stack<PackNode>();
		node = _node;
	}
	
	public PackNode Traverse() {
		while(true) {
			if(node != null) {
				nodeStack.Push(node);
				node = node.GetChild(0);
			} else {
				if(nodeStack.Count == 0) return null;
				
				node = nodeStack.Pop();
				PackNode n = null;
				if(node.GetEnt() >= 0) n = node;
				node = node.GetChild(1);
				if(n != null) return n;
			}
		}
	}
};

// === INSERTED BY SHARPKIT === //
}// === END INSERTED BY SHARPKIT === //
