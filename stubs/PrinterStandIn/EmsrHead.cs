// Stand-in for the printer's encrypted magnetic head (EMSR), part of the stand-in printer. A packet is
// command, 00, length high, length low, data; the answer is command | 80h, status, length high, length low,
// data. Status s is the head's error (the library's Errors.DT_EMSR_EBASE - s): 01 invalid command,
// 02 no permission, 04 syntax, 06 no data, 14h invalid length, 15h tampered, 16h invalid signature.
// Formats of this stand-in:
// - key loading (emsrLoadKeyRaw): 2Ah, key id, version (4 bytes, high first), the key (32 bytes for the AES256
//   keys 0..4, 16 for the others); refused once the head is tampered.
// - the card (the printer's command line): tracks split by '|', e.g. "%B4111111111111111^DOE/JOHN^2812?|;4111111111111111=2812?|".
//   Read only while the head is enabled.
// - encrypted card data, with the only encryption it supports, AES256 (EMSR.ALG_EH_AES256): algorithm, key id
//   (1, AES256 Encryption 1), key version (4 bytes), length of the card text (2 bytes), then the card text
//   (its tracks joined by '|') zero-padded to 16 bytes and encrypted by AES-256-CBC with a zero IV.
// - firmware update: a signature packet (its first byte 15h or 16h, the secure commands), start, blocks, end;
//   the image's first 16 bytes are the ident, the next two the version (major, minor). Restart loads it.
namespace PrinterStandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    class EmsrHead
    {
        const byte OK = 0, INVALID_COMMAND = 1, NO_PERMISSION = 2, SYNTAX = 4, NO_DATA = 6, INVALID_LENGTH = 0x14, TAMPERED = 0x15, INVALID_SIGNATURE = 0x16;
        const int ALG_AES256 = 2, KEY_ENC1 = 1;

        string ident = "EMSR-AES256";
        byte major = 1, minor = 5;
        byte[] serial = Encoding.ASCII.GetBytes("EM45000000012345");
        byte[] dukptSerial = { 0xFF, 0xFF, 0x98, 0x76, 0x54, 0x32, 0x10, 0xE0, 0x00, 0x00 };
        //key id: version and key; the AES256 keys (0..4) are 32 bytes
        SortedDictionary<int, Tuple<int, byte[]>> keys = new SortedDictionary<int, Tuple<int, byte[]>>();
        bool tampered, enabled, signed;
        int encryption = ALG_AES256;
        string[] card;
        MemoryStream update;
        byte[] image;

        public EmsrHead(string card)
        {
            if (card != null)
                this.card = card.Split('|');
            foreach (int id in new[] { 0, 1, 2, 3, 4, 9, 10, 11, 12, 0x10, 0x20, 0x21, 0x22 })
                keys[id] = Tuple.Create(0, new byte[0]);
            byte[] key = new byte[32];
            new RNGCryptoServiceProvider().GetBytes(key);
            keys[0] = keys[1] = keys[2] = Tuple.Create(1, key);
        }

        public byte[] Execute(int headType, byte command, byte[] data)
        {
            byte status = OK;
            byte[] answer = new byte[0];
            try
            {
                if (headType != 0)
                    status = INVALID_COMMAND;
                else if (command == 1)
                    answer = Encoding.ASCII.GetBytes(ident.PadRight(16)).Concat(new[] { major, minor }).ToArray();
                else if (command == 2 && data[0] == 12)
                    answer = serial;
                else if (command == 2 && data[0] == 6)
                    Restart();
                else if (command == 0x51)
                    status = Emsr(data, ref answer);
                else
                    status = INVALID_COMMAND;
            }
            catch (IndexOutOfRangeException)
            {
                status = SYNTAX;
            }
            byte[] header = { (byte)(command | 0x80), status, (byte)(answer.Length >> 8), (byte)answer.Length };
            return header.Concat(answer).ToArray();
        }

        byte Emsr(byte[] data, ref byte[] answer)
        {
            switch (data[0])
            {
                case 1:
                    enabled = data[1] != 0;
                    return OK;
                case 4:
                    if (!enabled || card == null)
                        return NO_DATA;
                    answer = new[] { (byte)Enumerable.Range(0, card.Length).Where(i => card[i].Length > 0).Sum(i => 1 << i) };
                    return OK;
                case 5:
                    tampered = true;
                    return OK;
                case 0x22:
                    if (!enabled || card == null)
                        return NO_DATA;
                    if (tampered)
                        return TAMPERED;
                    answer = EncryptedCard();
                    return OK;
                case 0x28:
                    if (data.Length == 1)
                        answer = new[] { (byte)(tampered ? 1 : 0) }.Concat(keys.SelectMany(k => KeyInfo(k.Key))).ToArray();
                    else if (keys.ContainsKey(data[1]))
                        answer = new[] { (byte)(tampered ? 1 : 0) }.Concat(KeyInfo(data[1])).ToArray();
                    else
                        return SYNTAX;
                    return OK;
                case 0x2A:
                    return LoadKey(data);
                case 0x30:
                    answer = new byte[] { ALG_AES256 };
                    return OK;
                case 0x31:
                    if (data[1] != ALG_AES256)
                        return SYNTAX;
                    encryption = data[1];
                    return OK;
                case 0x32:
                    answer = dukptSerial;
                    return OK;
                case 0x15:
                case 0x16:
                    signed = data.Length > 1;
                    return signed ? OK : INVALID_SIGNATURE;
                case 0xF0:
                    if (!signed)
                        return NO_PERMISSION;
                    update = new MemoryStream();
                    return OK;
                case 0xF1:
                    if (update == null)
                        return SYNTAX;
                    update.Write(data, 1, data.Length - 1);
                    return OK;
                case 0xF2:
                    if (update == null || update.Length < 18)
                        return INVALID_LENGTH;
                    image = update.ToArray();
                    update = null;
                    signed = false;
                    return OK;
            }
            return INVALID_COMMAND;
        }

        byte[] KeyInfo(int id)
        {
            int version = keys[id].Item1;
            return new[] { (byte)id, (byte)(version >> 24), (byte)(version >> 16), (byte)(version >> 8), (byte)version };
        }

        byte LoadKey(byte[] data)
        {
            if (tampered)
                return TAMPERED;
            int id = data[1];
            if (!keys.ContainsKey(id))
                return SYNTAX;
            byte[] key = data.Skip(6).ToArray();
            if (key.Length != (id <= 4 ? 32 : 16))
                return INVALID_LENGTH;
            keys[id] = Tuple.Create((data[2] << 24) | (data[3] << 16) | (data[4] << 8) | data[5], key);
            return OK;
        }

        byte[] EncryptedCard()
        {
            byte[] text = Encoding.ASCII.GetBytes(string.Join("|", card));
            byte[] block = new byte[(text.Length + 15) / 16 * 16];
            text.CopyTo(block, 0);
            using (Aes aes = Aes.Create())
            {
                aes.Key = keys[KEY_ENC1].Item2;
                aes.IV = new byte[16];
                aes.Padding = PaddingMode.None;
                block = aes.CreateEncryptor().TransformFinalBlock(block, 0, block.Length);
            }
            //each encrypted read is a new DUKPT transaction
            for (int i = dukptSerial.Length - 1; i >= 0 && ++dukptSerial[i] == 0; i--) { }
            return new[] { (byte)encryption }.Concat(KeyInfo(KEY_ENC1)).Concat(new[] { (byte)(text.Length >> 8), (byte)text.Length }).Concat(block).ToArray();
        }

        void Restart()
        {
            enabled = false;
            if (image == null)
                return;
            ident = Encoding.ASCII.GetString(image, 0, 16).Trim();
            major = image[16];
            minor = image[17];
            image = null;
        }
    }
}
