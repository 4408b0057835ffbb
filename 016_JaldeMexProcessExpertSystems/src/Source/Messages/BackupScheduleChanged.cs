/*
 * Carries the key of a changed backup schedule; the backup scheduler reloads its schedules when it
 * receives one.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Systems.Source.Messages
{
    public class BackupScheduleChanged : IMessage
    {
        public BackupScheduleChanged(long key)
        {
            Key = key;
        }

        public long Key { get; private set; }
    }
}
