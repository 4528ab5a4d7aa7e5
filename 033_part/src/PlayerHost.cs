/*
 * Base host that holds the queue of player items scheduled by PlayerServer and answers whether
 * more can be taken. The list is guarded by locking on itself, since the server adds items from
 * its socket task while the host reads them; adding one also wakes the host process. Subclasses
 * override CanSchedulePlayerItem.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class PlayerHost
    {

        protected readonly PlayerServer PlayerServer;

        public PlayerHost(PlayerServer server)
        {
            PlayerServer = server;
        }

        protected List<PlayerItemDescriptor> PlayerItems = new List<PlayerItemDescriptor>();

        public virtual void AddPlayerItem(PlayerItemDescriptor newItem)
        {
            lock(PlayerItems)
            {
                PlayerItems.Add(newItem);
            }

            // The wake-up runs after the lock is released, so the host may take the list as soon
            // as it wakes.
            if(null != PlayerServer.AppProcess)
            {
                PlayerServer.AppProcess.WakeUpHost();
            }
        }

        public bool HasAnyPlayerItems()
        {
            lock(PlayerItems)
            {
                return PlayerItems.Count > 0;
            }
        }

        public bool HasPlayerItemsWaiting()
        {
            lock(PlayerItems)
            {
                foreach(var item in PlayerItems)
                {
                    // Only the WaitFor states count; an item in an active state such as Running or
                    // Saving does not.
                    if( item.Status == PlayerItemDescriptor.ProcessingStatus.WaitForRun ||
                        item.Status == PlayerItemDescriptor.ProcessingStatus.WaitForEdit ||
                        item.Status == PlayerItemDescriptor.ProcessingStatus.WaitForNodesInfo ||
                        item.Status == PlayerItemDescriptor.ProcessingStatus.WaitForNodeExecution ||
                        item.Status == PlayerItemDescriptor.ProcessingStatus.WaitForClean ||
                        item.Status == PlayerItemDescriptor.ProcessingStatus.WaitForSave)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returning false rejects the item; rejectionResult is passed by reference so an override
        /// can replace the default reason sent back to the client.
        /// </summary>
        public virtual bool CanSchedulePlayerItem(PlayerItemDescriptor newItem, ref string rejectionResult)
        {
            Logger.reportError("can scheduled base class called ..some is wrong with host initialization");
            return false;
        }

        protected void SendDocumentName(string docname)
        {
            var msg = new Dictionary<string, string>
            {
                { "docname", docname }
            };
            var json = JsonConvert.SerializeObject(msg);
            PlayerServer.RespondToClient(json);
        }

    }
