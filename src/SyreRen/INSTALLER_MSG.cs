/******************************************************************************

File Name: INSTALLER_MSG.cs

******************************************************************************/
using System.Windows;

namespace SyreRen
{
    /// <summary>
    /// This class defines the constants available.
    /// </summary>
    class INSTALLER_MSG
    {
        /// <summary>
        /// Backup codes run from 1006 to 1009 and resume at 1111, so this class uses no values from
        /// 1010 to 1110; keep each code unique when adding one.
        /// </summary>
        public const int MSG_BACKUP_START = 1006;
        public const int MSG_BACKUP_COMPLETED = 1007;
        public const int MSG_BACKUP_CREATING_MANIFEST = 1008;
        public const int MSG_BACKUP_CREATING_FILES_COUNT = 1009;
        public const int MSG_BACKUP_NUMBER_OF_FILES = 1111;
        public const int MSG_BACKUP_NUMBER_OF_FILES_SAVED = 1112;
        /// <summary>
        /// Rollback codes follow straight after the backup ones, from 1113 to 1116, without
        /// overlapping them.
        /// </summary>
        public const int MSG_PREPARING_ROLLBACK = 1113;
        public const int MSG_ROLLBACK_COMPLETED = 1114;
        public const int MSG_ROLLBACK_NUMBER_OF_FILES = 1115;
        public const int MSG_ROLLBACK_NUMBER_OF_FILES_SAVED = 1116;

        /// <summary>
        /// Reboot required.
        /// </summary>
        public const int MSG_REBOOT_REQUIRED = 1201;
    }
}
