/*
 * Holds a deferred call: the delegate and requester are stored on construction, and Execute later
 * invokes the delegate with that requester as its argument.
 */
using System;

namespace Game.Social.Tools
{
    public class VkQueueElem
    {
        Action<object> runAction;
        object requester;

        public VkQueueElem(Action<object> runActionDelegate, object requester)
        {
            runAction = runActionDelegate;
            this.requester = requester;
        }

        public void Execute()
        {
            runAction.Invoke(requester);
        }

    }
}
