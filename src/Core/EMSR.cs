/*
 * Drives an encrypted magnetic card reader through a byte-level command protocol and leaves the
 * transport to subclasses. Each public method builds a short payload, usually a subcommand byte
 * under command 0x51 or a bare command 1 or 2. emsrCommand puts a 4-byte header in front and hands
 * the frame to the abstract emsrWrite for the head chosen by activeHead, and the method then reads
 * fixed offsets of the returned bytes. The serial number is fetched once and cached in emsrSerial,
 * which emsrGetInfo reuses. A firmware update runs in a fixed order: signature, start, blocks,
 * end, then restart.
 */
namespace ALNENORManager
{
    using System;
    using System.Diagnostics;
    using System.Text;

    public abstract class EMSR
    {
        public const int ALG_EH_AES256 = 2;
        public const int ALG_EH_ECC = 1;
        public const int ALG_EH_IDTECH = 3;
        /// <summary>
        /// Passed unchanged as headType to emsrWrite on every command; it starts at 0, the value of
        /// HEAD_REAL, and changing it redirects all later calls.
        /// </summary>
        public int activeHead = 0;
        private const int EMSR_COMMON = 2;
        private const int EMSR_DUKPT_GET_SERIAL = 50;
        private const int EMSR_EMSR = 0x51;
        private const int EMSR_GET_SUPPORTED_ENCRYPTIONS = 0x30;
        private const int EMSR_INFO = 1;
        private const int EMSR_KEY_DATA = 1;
        private const int EMSR_KEY_SERVICE = 0;
        private const int EMSR_SET_ENCRYPTION = 0x31;
        private const int EMSR_SET_INITIAL_KEY = 0x29;
        private const int EMSR_SET_KEY = 0x2a;
        private const int EMSR_SUB_CHECK = 2;
        private const int EMSR_SUB_ENABLE = 1;
        private const int EMSR_SUB_FW_UPDATE_END = 0xf2;
        private const int EMSR_SUB_FW_UPDATE_START = 240;
        private const int EMSR_SUB_FW_UPDATE_WRITE = 0xf1;
        private const int EMSR_SUB_GENERATE_RANDOM = 0x13;
        private const int EMSR_SUB_GENERATE_SYMETRIC = 0x10;
        private const int EMSR_SUB_GET_ENCRYPTED = 3;
        private const int EMSR_SUB_GET_ENCRYPTED_DATA = 0x22;
        private const int EMSR_SUB_GET_INFO_OLD = 0x11;
        private const int EMSR_SUB_GET_READ_TRACKS = 4;
        private const int EMSR_SUB_GET_SECURITY_INFO = 40;
        private const int EMSR_SUB_GET_SERIAL = 12;
        private const int EMSR_SUB_LOAD_PUBLIC_KEY = 0x12;
        private const int EMSR_SUB_RESTART = 6;
        private const int EMSR_SUB_SECURE_CMD_AES = 0x16;
        private const int EMSR_SUB_SECURE_CMD_ECC = 0x15;
        private const int EMSR_SUB_TAMPER = 5;
        /// <summary>
        /// Equals the four header bytes emsrCommand writes before each payload: command, a zero
        /// byte, then the payload length high and low.
        /// </summary>
        public const int HDR_SIZE_EMSR = 4;
        public const int HEAD_EMULATED = 1;
        public const int HEAD_REAL = 0;
        public const int KEY_AES128_ENC1 = 9;
        public const int KEY_AES128_ENC2 = 11;
        public const int KEY_AES128_ENC3 = 12;
        public const int KEY_AES128_LOADING = 10;
        public const int KEY_AES256_AUTH = 0;
        public const int KEY_AES256_ENC1 = 1;
        public const int KEY_AES256_ENC2 = 3;
        public const int KEY_AES256_ENC3 = 4;
        public const int KEY_AES256_LOADING = 2;
        public const int KEY_DUKPT_MASTER1 = 0x20;
        public const int KEY_DUKPT_MASTER2 = 0x21;
        public const int KEY_DUKPT_MASTER3 = 0x22;
        public const int KEY_TMK = 0x10;
        /// <summary>
        /// Holds the first 16 bytes of the serial response; it stays null until emsrGetSerialNumber
        /// first runs, and the device is not asked again for this object.
        /// </summary>
        protected byte[] emsrSerial = null;
        public const int TIMEOUT_EMSR = 0x3e8;

        public delegate void ProgressEventHandler(int percent, string message);

        protected EMSR()
        {
        }

        /// <summary>
        /// Sends the whole array as payload; a null array goes out as an empty payload with length
        /// 0.
        /// </summary>
        private byte[] emsrCommand(int command, byte[] inData)
        {
            return this.emsrCommand(command, inData, (inData != null) ? inData.Length : 0);
        }

        /// <summary>
        /// Frames one command in a fixed 512-byte buffer and returns whatever emsrWrite returns.
        /// The header takes 4 bytes, so an inLength above 508 makes Array.Copy throw. When inLength
        /// is shorter than inData, only the leading bytes are sent, and the firmware writer relies
        /// on this.
        /// </summary>
        private byte[] emsrCommand(int command, byte[] inData, int inLength)
        {
            byte[] inBuffer = new byte[0x200];
            int index = 0;

            // The length is written big-endian in two bytes, so a 2-byte payload gets the header
            // command, 0, 0, 2.
            inBuffer[index++] = (byte) command;
            inBuffer[index++] = 0;
            inBuffer[index++] = (byte) (inLength >> 8);
            inBuffer[index++] = (byte) inLength;

            if (inLength > 0)
            {
                Array.Copy(inData, 0, inBuffer, index, inLength);
            }
            // index now equals header plus payload, so only the used part of the buffer reaches
            // emsrWrite.
            index += inLength;
            return this.emsrWrite(this.activeHead, inBuffer, index);
        }

        /// <summary>
        /// Example: emsrEnable(true) sends 0x51, 0, 0, 2, 1, 1, and false changes only the last
        /// byte to 0. The response is ignored.
        /// </summary>
        public void emsrEnable(bool enabled)
        {
            this.emsrCommand(EMSR_EMSR, new byte[] { EMSR_SUB_ENABLE, enabled ? ((byte) 1) : ((byte) 0) });
        }

        public void emsrEnterTamperMode()
        {
            this.emsrCommand(EMSR_EMSR, new byte[] { EMSR_SUB_TAMPER });
        }

        /// <summary>
        /// Keeps the first 10 response bytes; a shorter response makes Array.Copy throw.
        /// </summary>
        public byte[] emsrGetDUKPTSerial()
        {
            byte[] buffer = this.emsrCommand(EMSR_EMSR, new byte[] { EMSR_DUKPT_GET_SERIAL });
            byte[] dst = new byte[10];
            Array.Copy(buffer, dst, dst.Length);
            return dst;
        }

        /// <summary>
        /// Returns the raw response with no parsing or trimming.
        /// </summary>
        public byte[] emsrGetEncryptedCardData()
        {
            return this.emsrCommand(EMSR_EMSR, new byte[] { EMSR_SUB_GET_ENCRYPTED_DATA, 0xa7 });
        }

        /// <summary>
        /// Reads a firmware image's first 16 bytes as trimmed ASCII, the same layout emsrGetModel
        /// reads from the live device.
        /// </summary>
        public string emsrGetFirmwareModel(byte[] firmware)
        {
            return Encoding.ASCII.GetString(firmware, 0, 0x10).Trim();
        }

        /// <summary>
        /// Uses the same encoding as emsrGetFWVersion: byte 16 times 100 plus byte 17, so bytes 2
        /// and 5 give 205.
        /// </summary>
        public int emsrGetFirmwareVersion(byte[] firmware)
        {
            return ((firmware[0x10] * 100) + firmware[0x11]);
        }

        /// <summary>
        /// Sends a new info request (command 1) on every call; only the serial is cached.
        /// </summary>
        public int emsrGetFWVersion()
        {
            byte[] buffer = this.emsrCommand(EMSR_INFO, null);
            return ((buffer[0x10] * 100) + buffer[0x11]);
        }

        /// <summary>
        /// Combines one info request with the serial, so the first call on an object talks to the
        /// device twice.
        /// </summary>
        public EMSRDeviceInfo emsrGetInfo()
        {
            EMSRDeviceInfo info = new EMSRDeviceInfo();
            byte[] buffer = this.emsrCommand(EMSR_INFO, null);
            info.ident = Encoding.ASCII.GetString(buffer, 0, 0x10).Trim();
            info.firmwareVersion = (buffer[0x10] * 100) + buffer[0x11];
            // Splits the number back with a two-digit minor part: 205 becomes "2.05" and 1012
            // becomes "10.12".
            info.firmwareVersionString = (info.firmwareVersion / 100) + "." + (info.firmwareVersion % 100).ToString("D2");
            info.serial = this.emsrGetSerialNumber();
            return info;
        }

        /// <summary>
        /// Maps a key slot id to a display label; ids with no case, such as KEY_AES128_LOADING,
        /// give "Unknown".
        /// </summary>
        public static string getKeyName(int id)
        {
            switch (id)
            {
                case KEY_AES256_AUTH:
                    return "AES256 Authentication";

                case KEY_AES256_ENC1:
                    return "AES256 Encryption 1";

                case KEY_AES256_ENC2:
                    return "AES256 Encryption 2";

                case KEY_AES256_ENC3:
                    return "AES256 Encryption 3";

                case KEY_AES256_LOADING:
                    return "AES256 KEK";

                case KEY_TMK:
                    return "TMK";

                case KEY_DUKPT_MASTER1:
                    return "DUKPT 1";

                case KEY_DUKPT_MASTER2:
                    return "DUKPT 2";

                case KEY_DUKPT_MASTER3:
                    return "DUKPT 3";

                case KEY_AES128_ENC1:
                    return "AES128 Encryption 1";

                case KEY_AES128_ENC2:
                    return "AES128 Encryption 2";

                case KEY_AES128_ENC3:
                    return "AES128 Encryption 3";
            }
            return "Unknown";
        }

        /// <summary>
        /// Byte 0 of the response is the tamper flag, followed by 5-byte records of a key id and a
        /// big-endian 32-bit version. Records with version 0 are skipped, so keys lists only slots
        /// that report a version.
        /// </summary>
        public EMSRKeysInfo emsrGetKeysInfo()
        {
            byte[] buffer = this.emsrCommand(EMSR_EMSR, new byte[] { EMSR_SUB_GET_SECURITY_INFO });
            EMSRKeysInfo info = new EMSRKeysInfo { tampered = buffer[0] != 0 };
            int count = 0;

            // The first pass only counts nonzero versions, so the array can be sized exactly
            // before the second pass fills it.
            for (int i = 1; i < buffer.Length; i += 5)
            {
                // Example: the record 0x10, 0, 0, 1, 2 gives version 258 for id 16, which is
                // KEY_TMK.
                int version = (buffer[i + 1] << 0x18) | (buffer[i + 2] << 0x10) | (buffer[i + 3] << 8) | buffer[i + 4];

                if (version != 0)
                {
                    count++;
                }
            }
            info.keys = new EMSRKeyInfo[count];
            count = 0;
            for (int j = 1; j < buffer.Length; j += 5)
            {
                int version = (buffer[j + 1] << 0x18) | (buffer[j + 2] << 0x10) | (buffer[j + 3] << 8) | buffer[j + 4];

                if (version != 0)
                {
                    info.keys[count] = new EMSRKeyInfo();
                    info.keys[count].id = buffer[j];
                    info.keys[count].version = version;
                    count++;
                }
            }
            return info;
        }

        /// <summary>
        /// Sends the key id after the subcommand and reads the version from bytes 2 to 5, past byte
        /// 0 and byte 1.
        /// </summary>
        public int emsrGetKeyVersion(int keyID)
        {
            byte[] buffer = this.emsrCommand(EMSR_EMSR, new byte[] { EMSR_SUB_GET_SECURITY_INFO, (byte) keyID });
            return (buffer[2] << 0x18) | (buffer[3] << 0x10) | (buffer[4] << 8) | buffer[5];
        }

        public string emsrGetModel()
        {
            byte[] buffer = this.emsrCommand(EMSR_INFO, null);
            return Encoding.ASCII.GetString(buffer, 0, 0x10).Trim();
        }

        /// <summary>
        /// An EMSRException becomes 0 tracks, while any other exception still propagates.
        /// </summary>
        public int emsrGetReadTracks()
        {
            try
            {
                byte[] buffer = this.emsrCommand(EMSR_EMSR, new byte[] { EMSR_SUB_GET_READ_TRACKS });
                return buffer[0];
            }
            catch (EMSRException)
            {
                return 0;
            }
        }

        /// <summary>
        /// Uses command 2 rather than 0x51. Later calls return the same array instance, so a caller
        /// that changes it changes the cache.
        /// </summary>
        public byte[] emsrGetSerialNumber()
        {
            if (this.emsrSerial == null)
            {
                byte[] buffer = this.emsrCommand(EMSR_COMMON, new byte[] { EMSR_SUB_GET_SERIAL });
                this.emsrSerial = new byte[0x10];
                Array.Copy(buffer, this.emsrSerial, this.emsrSerial.Length);
            }
            return this.emsrSerial;
        }

        /// <summary>
        /// Requests the list on every call and scans every returned byte; ALG_EH_AES256 (2) matches
        /// if any byte equals 2, and an empty response gives false.
        /// </summary>
        public bool emsrIsEncryptionSupported(int encryption)
        {
            byte[] buffer = this.emsrCommand(EMSR_EMSR, new byte[] { EMSR_GET_SUPPORTED_ENCRYPTIONS });
            int index = 0;

            while (index < buffer.Length)
            {
                if (encryption == buffer[index])
                {
                    return true;
                }
                index++;
            }
            return false;
        }

        /// <summary>
        /// Any nonzero byte 0 of the security info reply for KEY_TMK counts as tampered.
        /// </summary>
        public bool emsrIsTampered()
        {
            byte[] buffer = this.emsrCommand(EMSR_EMSR, new byte[] { EMSR_SUB_GET_SECURITY_INFO, KEY_TMK });
            return (buffer[0] != 0);
        }

        /// <summary>
        /// keyData is the complete payload under command 0x51, so its first byte must already be a
        /// subcommand.
        /// </summary>
        public void emsrLoadKeyRaw(byte[] keyData)
        {
            this.emsrCommand(EMSR_EMSR, keyData);
        }

        /// <summary>
        /// The payload is 0x31, the algorithm id, then any parameters; a null or empty param sends
        /// only the first two bytes.
        /// </summary>
        public void emsrSetEncryption(int encryption, byte[] param)
        {
            int length = (param != null) ? param.Length : 0;
            byte[] data = new byte[2 + length];
            int index = 0;

            data[index++] = EMSR_SET_ENCRYPTION;
            data[index++] = (byte) encryption;
            if (length > 0)
            {
                Array.Copy(param, 0, data, index, length);
                index += length;
            }
            this.emsrCommand(EMSR_EMSR, data);
        }

        /// <summary>
        /// Uploads firmware in 256-byte blocks, each sent as 0xf1 followed by the data. Each block
        /// gets up to four tries. A failure that leaves the block loop, or a failed start or end
        /// command, restarts the whole transfer, with up to four full attempts before the exception
        /// is rethrown. The signature is sent once before the loop and is never retried, and
        /// onProgress may be null.
        /// </summary>
        public void emsrUpdateFirmware(byte[] fwSign, byte[] firmware, ProgressEventHandler onProgress)
        {
            int size = 0x100;
            int retries = 0;
            if (onProgress != null)
            {
                onProgress(0, "Initializing");
            }
            this.emsrCommand(EMSR_EMSR, fwSign);
            while (true)
            {
                try
                {
                    // Each repeat of the transfer sends start again and begins from offset 0.
                    this.emsrCommand(EMSR_EMSR, new byte[] { EMSR_SUB_FW_UPDATE_START });
                    byte[] data = new byte[1 + size];
                    data[0] = EMSR_SUB_FW_UPDATE_WRITE;
                    int offset = 0;
                    while (offset < firmware.Length)
                    {
                        int length = firmware.Length - offset;
                        if (length > size)
                        {
                            length = size;
                        }
                        // The buffer is reused, so on a short last block its tail still holds
                        // older bytes, but the length passed to emsrCommand leaves them out.
                        Array.Copy(firmware, offset, data, 1, length);
                        int blockRetries = 0;
                        while (true)
                        {
                            try
                            {
                                this.emsrCommand(EMSR_EMSR, data, 1 + length);
                                break;
                            }
                            catch (Exception exception)
                            {
                                Debug.WriteLine("Write block " + offset + " failed: " + exception.Message);
                                // Tries run with blockRetries 0, 1, 2 and 3; the fourth failure
                                // goes to the outer catch as one failed transfer.
                                if (blockRetries >= 3)
                                {
                                    throw exception;
                                }
                            }
                            blockRetries++;
                        }
                        offset += length;
                        if (onProgress != null)
                        {
                            // For a 1000-byte image the reports after each block are 25, 51, 76
                            // and 100.
                            onProgress((offset * 100) / firmware.Length, "Writing");
                        }
                    }
                    this.emsrCommand(EMSR_EMSR, new byte[] { EMSR_SUB_FW_UPDATE_END });
                }
                catch (Exception exception)
                {
                    Debug.WriteLine("Write operation failed: " + exception.Message);
                    // Full transfers are tried with retries 0 through 3, and then the last
                    // exception is rethrown.
                    if (retries >= 3)
                    {
                        throw;
                    }
                    retries++;
                    continue;
                }
                break;
            }
            if (onProgress != null)
            {
                onProgress(100, "Finalizing");
            }
            // Restart is sent once, after a successful end command, and through command 2.
            this.emsrCommand(EMSR_COMMON, new byte[] { EMSR_SUB_RESTART });
            if (onProgress != null)
            {
                onProgress(100, "Complete");
            }
        }

        /// <summary>
        /// The array this returns is what every method above decodes by fixed index, so a short
        /// reply shows up as an index or copy exception.
        /// </summary>
        protected abstract byte[] emsrWrite(int headType, byte[] inData, int inLength);
    }
}
