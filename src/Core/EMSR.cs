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
        protected byte[] emsrSerial = null;
        public const int TIMEOUT_EMSR = 0x3e8;

        public delegate void ProgressEventHandler(int percent, string message);

        protected EMSR()
        {
        }

        private byte[] emsrCommand(int command, byte[] inData)
        {
            return this.emsrCommand(command, inData, (inData != null) ? inData.Length : 0);
        }

        private byte[] emsrCommand(int command, byte[] inData, int inLength)
        {
            byte[] inBuffer = new byte[0x200];
            int index = 0;

            inBuffer[index++] = (byte) command;
            inBuffer[index++] = 0;
            inBuffer[index++] = (byte) (inLength >> 8);
            inBuffer[index++] = (byte) inLength;

            if (inLength > 0)
            {
                Array.Copy(inData, 0, inBuffer, index, inLength);
            }
            index += inLength;
            return this.emsrWrite(this.activeHead, inBuffer, index);
        }

        public void emsrEnable(bool enabled)
        {
            this.emsrCommand(0x51, new byte[] { 1, enabled ? ((byte) 1) : ((byte) 0) });
        }

        public void emsrEnterTamperMode()
        {
            byte[] data = new byte[] { 5 };
            this.emsrCommand(0x51, data);
        }

        public byte[] emsrGetDUKPTSerial()
        {
            byte[] buffer2 = this.emsrCommand(0x51, new byte[] { 50 });
            byte[] dst = new byte[10];
            Array.Copy(buffer2, dst, dst.Length);
            return dst;
        }

        public byte[] emsrGetEncryptedCardData()
        {
            byte[] data = new byte[2];
            int index = 0;
            data[index++] = 0x22;
            data[index++] = 0xa7;

            return this.emsrCommand(0x51, data);
        }

        public string emsrGetFirmwareModel(byte[] firmware)
        {
            return Encoding.ASCII.GetString(firmware, 0, 0x10).Trim();
        }

        public int emsrGetFirmwareVersion(byte[] firmware)
        {
            return ((firmware[0x10] * 100) + firmware[0x11]);
        }

        public int emsrGetFWVersion()
        {
            byte[] buffer = this.emsrCommand(1, null);
            return ((buffer[0x10] * 100) + buffer[0x11]);
        }

        public EMSRDeviceInfo emsrGetInfo()
        {
            EMSRDeviceInfo info = new EMSRDeviceInfo();
            byte[] buffer = this.emsrCommand(1, null);
            info.ident = Encoding.ASCII.GetString(buffer, 0, 0x10).Trim();
            info.firmwareVersion = (buffer[0x10] * 100) + buffer[0x11];
            info.firmwareVersionString = (info.firmwareVersion / 100) + "." + (info.firmwareVersion % 100).ToString("D2");
            info.serial = this.emsrGetSerialNumber();
            return info;
        }

        public static string getKeyName(int id)
        {
            switch (id)
            {
                case 0:
                    return "AES256 Authentication";

                case 1:
                    return "AES256 Encryption 1";

                case 3:
                    return "AES256 Encryption 2";

                case 4:
                    return "AES256 Encryption 3";

                case 2:
                    return "AES256 KEK";

                case 0x10:
                    return "TMK";

                case 0x20:
                    return "DUKPT 1";

                case 0x21:
                    return "DUKPT 2";

                case 0x22:
                    return "DUKPT 3";

                case 9:
                    return "AES128 Encryption 1";

                case 11:
                    return "AES128 Encryption 2";

                case 12:
                    return "AES128 Encryption 3";
            }
            return "Unknown";
        }

        public EMSRKeysInfo emsrGetKeysInfo()
        {
            byte[] buffer = this.emsrCommand(0x51, new byte[] { 40 });
            EMSRKeysInfo info = new EMSRKeysInfo { tampered = buffer[0] != 0 };
            int num = 0;

            for (int i = 1; i < buffer.Length; i += 5)
            {
                int num3 = ((buffer[i + 1] << 0x18) | (buffer[i + 2] << 0x10)) | (buffer[i + 3] << 8) | buffer[i + 4];

                if (num3 != 0)
                {
                    num++;
                }
            }
            info.keys = new EMSRKeyInfo[num];
            num = 0;
            for (int j = 1; j < buffer.Length; j += 5)
            {
                int num5 = ((buffer[j + 1] << 0x18) | (buffer[j + 2] << 0x10)) | (buffer[j + 3] << 8) | buffer[j + 4];

                if (num5 != 0)
                {
                    info.keys[num] = new EMSRKeyInfo();
                    info.keys[num].id = buffer[j] & 0xff;
                    info.keys[num].version = num5;
                    num++;
                }
            }
            return info;
        }

        public int emsrGetKeyVersion(int keyID)
        {
            byte[] buffer = this.emsrCommand(0x51, new byte[] { 40, (byte) keyID });
            return (buffer[2] << 0x18) | (buffer[3] << 0x10) | (buffer[4] << 8) | buffer[5];
        }

        public string emsrGetModel()
        {
            byte[] buffer = this.emsrCommand(1, null);
            return Encoding.ASCII.GetString(buffer, 0, 0x10).Trim();
        }

        public int emsrGetReadTracks()
        {
            byte[] data = new byte[] { 4 };
            try
            {
                byte[] buffer = this.emsrCommand(0x51, data);
                return buffer[0];
            }
            catch (EMSRException)
            {
                return 0;
            }
        }

        public byte[] emsrGetSerialNumber()
        {
            if (this.emsrSerial == null)
            {

                byte[] buffer = this.emsrCommand(2, new byte[] { 12 });
                this.emsrSerial = new byte[0x10];
                Array.Copy(buffer, this.emsrSerial, this.emsrSerial.Length);
            }
            return this.emsrSerial;
        }

        public bool emsrIsEncryptionSupported(int encryption)
        {
            byte[] buffer = this.emsrCommand(0x51, new byte[] { 0x30 });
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

        public bool emsrIsTampered()
        {
            byte[] buffer = this.emsrCommand(0x51, new byte[] { 40, 0x10 });
            return (buffer[0] != 0);
        }

        public void emsrLoadKeyRaw(byte[] keyData)
        {
            this.emsrCommand(0x51, keyData);
        }

        public void emsrSetEncryption(int encryption, byte[] param)
        {
            int num = (param != null) ? param.Length : 0;
            byte[] data = new byte[2 + num];
            int index = 0;

            data[index++] = 0x31;
            data[index++] = (byte) encryption;
            if (num > 0)
            {
                Array.Copy(param, 0, data, index, num);
                index += num;
            }
            this.emsrCommand(0x51, data);
        }

        public void emsrUpdateFirmware(byte[] fwSign, byte[] firmware, ProgressEventHandler onProgress)
        {
            int size = 0x100;
            int num2 = 0;
            if (onProgress != null)
            {
                onProgress(0, "Initializing");
            }
            this.emsrCommand(0x51, fwSign);
            while (true)
            {
                try
                {
                    this.emsrCommand(0x51, new byte[] { 240 });
                    byte[] data = new byte[1 + size];
                    data[0] = 0xf1;
                    int num3 = 0;
                    while (num3 < firmware.Length)
                    {
                        int num4 = firmware.Length - num3;
                        if (num4 > size)
                        {
                            num4 = size;
                        }
                        Array.Copy(firmware, num3, data, 1, num4);
                        int num5 = 0;
                        while (true)
                        {
                            try
                            {
                                this.emsrCommand(0x51, data, 1 + num4);
                                break;
                            }
                            catch (Exception exception)
                            {
                                Debug.WriteLine("Write block " + num3 + " failed: " + exception.Message);
                                if (num5 >= 3)
                                {
                                    throw exception;
                                }
                            }
                            num5++;
                        }
                        num3 += num4;
                        if (onProgress != null)
                        {
                            onProgress((num3 * 100) / firmware.Length, "Writing");
                        }
                    }
                    this.emsrCommand(0x51, new byte[] { 0xf2 });
                }
                catch (Exception exception2)
                {
                    Debug.WriteLine("Write operation failed: " + exception2.Message);
                    if (num2 >= 3)
                    {
                        throw;
                    }
                    num2++;
                    continue;
                }
                break;
            }
            if (onProgress != null)
            {
                onProgress(100, "Finalizing");
            }
            this.emsrCommand(2, new byte[] { 6 });
            if (onProgress != null)
            {
                onProgress(100, "Complete");
            }
        }

        protected abstract byte[] emsrWrite(int headType, byte[] inData, int inLength);
    }
}
