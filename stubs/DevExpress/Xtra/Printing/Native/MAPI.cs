// Stands in for DevExpress (DevExpress.XtraPrinting.Native.MAPI): hands a mail with attached files
// to the system's mail program through Simple MAPI (MAPISendMail of MAPI32.DLL).
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace DevExpress.XtraPrinting.Native
{
    public class MAPI
    {
        private const int MapiTo = 1;
        private const int MapiLogonUI = 0x1;
        private const int MapiDialog = 0x8;

        /// <summary>
        /// Opens the mail program's window with the message ready to send.
        /// </summary>
        public MAPI(IntPtr hwnd, string[] files, string subject, string body, RecipientCollection recipients)
        {
            var size = Marshal.SizeOf(typeof(MapiRecipDesc));
            var recips = Marshal.AllocHGlobal(size * recipients.Count);
            var fileSize = Marshal.SizeOf(typeof(MapiFileDesc));
            var filesPtr = Marshal.AllocHGlobal(fileSize * files.Length);
            try
            {
                for (int i = 0; i < recipients.Count; i++)
                {
                    var r = new MapiRecipDesc { recipClass = MapiTo, name = recipients[i].Name, address = recipients[i].Address };
                    Marshal.StructureToPtr(r, recips + i * size, false);
                }
                for (int i = 0; i < files.Length; i++)
                {
                    var f = new MapiFileDesc { position = -1, path = files[i], name = Path.GetFileName(files[i]) };
                    Marshal.StructureToPtr(f, filesPtr + i * fileSize, false);
                }
                var message = new MapiMessage
                {
                    subject = subject,
                    noteText = body,
                    recipCount = recipients.Count,
                    recips = recips,
                    fileCount = files.Length,
                    files = filesPtr
                };
                Result = MAPISendMail(IntPtr.Zero, hwnd, message, MapiLogonUI | MapiDialog, 0);
            }
            finally
            {
                Marshal.FreeHGlobal(recips);
                Marshal.FreeHGlobal(filesPtr);
            }
        }

        /// <summary>
        /// The MAPISendMail result (0: handed over).
        /// </summary>
        public int Result { get; }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }
    }
}
