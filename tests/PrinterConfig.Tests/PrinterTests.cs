/*
 * Drives Printer's magnetic-head (emsr) calls and one raw read against a StandIn process, checking
 * the values they return and the error codes and messages of PrinterException and EMSRException.
 * Each test opens its own StandIn in a using block, connects a Printer through it, and relies on
 * Dispose to close the port and stop the process. The only state tests share is StandIn's static
 * port counter. Keys go in through KeyPacket, and the encrypted card test decrypts the head's
 * output with the same key to compare it with Card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using ALNENORManager;
using EvleDor;
using Xunit;

namespace PrinterConfig.Tests
{
    //The library: Printer and the magnetic head (EMSR) it drives, against the stand-in printer
    public class PrinterTests
    {
        /// <summary>
        /// Card is passed to the StandIn constructor as the card the head reads. The encrypted-data
        /// test expects exactly these 58 ASCII characters back after decryption.
        /// </summary>
        const string Card = "%B4111111111111111^DOE/JOHN^2812?|;4111111111111111=2812?|";

        /// <summary>
        /// Builds the raw packet emsrLoadKeyRaw takes: a fixed leading byte, the key id, three zero
        /// bytes, the version, then the key bytes. For KeyPacket(KEY_TMK, 7, new byte[16]) the
        /// result is 22 bytes with 7 in the sixth. The casts keep only the low byte, so ids or
        /// versions above 255 wrap.
        /// </summary>
        static byte[] KeyPacket(int id, int version, byte[] key)
        {
            return new byte[] { 0x2A, (byte)id, 0, 0, 0, (byte)version }.Concat(key).ToArray();
        }

        [Fact]
        public void AReadWithNoAnswerTimesOut()
        {
            using (StandIn printer = new StandIn("DPP-250"))
            {
                Printer prn = printer.Connect();
                prn.prnWrite(new byte[] { 0x1B, 0x43, 0x41, 0x4C, 0x01 });
                // Nothing answers the written bytes, so the read throws PrinterException carrying
                // -6 instead of returning data.
                PrinterException e = Assert.Throws<PrinterException>(() => prn.prnRead(1, 100));
                Assert.Equal(-6, e.errorCode);
                Assert.Equal("Timeout expired", e.Message);
            }
        }

        [Fact]
        public void HeadInformation()
        {
            using (StandIn printer = new StandIn("DPP-450"))
            {
                Printer prn = printer.Connect();
                EMSRDeviceInfo info = prn.emsrGetInfo();
                Assert.Equal("EMSR-AES256", info.ident);
                Assert.Equal("1.05", info.firmwareVersionString);
                Assert.Equal("EM45000000012345", Encoding.ASCII.GetString(info.serial));
                Assert.Equal("EMSR-AES256", prn.emsrGetModel());
                // The integer form drops the dot, so the "1.05" from emsrGetInfo comes back as
                // 105.
                Assert.Equal(105, prn.emsrGetFWVersion());
                // emsrGetSerialNumber must return the same bytes as the serial in the info block.
                Assert.Equal(info.serial, prn.emsrGetSerialNumber());
            }
        }

        [Fact]
        public void KeysAreListedAndLoaded()
        {
            using (StandIn printer = new StandIn("DPP-450"))
            {
                Printer prn = printer.Connect();
                EMSRKeysInfo keys = prn.emsrGetKeysInfo();
                Assert.False(keys.tampered);
                Assert.Equal(new[] { "AES256 Authentication", "AES256 Encryption 1", "AES256 KEK" }, keys.keys.Select(k => EMSR.getKeyName(k.id)));
                Assert.Equal(1, keys.getKeyVersion(EMSR.KEY_AES256_ENC1));
                // A key missing from the listed keys reports version 0.
                Assert.Equal(0, keys.getKeyVersion(EMSR.KEY_TMK));

                // Loading the TMK under version 7 must show both in the single-key query and in a
                // freshly fetched key list.
                prn.emsrLoadKeyRaw(KeyPacket(EMSR.KEY_TMK, 7, new byte[16]));
                Assert.Equal(7, prn.emsrGetKeyVersion(EMSR.KEY_TMK));
                Assert.Equal(7, prn.emsrGetKeysInfo().getKeyVersion(EMSR.KEY_TMK));
                Assert.False(prn.emsrIsTampered());
            }
        }

        [Fact]
        public void EncryptionIsCheckedAndSet()
        {
            using (StandIn printer = new StandIn("DPP-450"))
            {
                Printer prn = printer.Connect();
                Assert.True(prn.emsrIsEncryptionSupported(EMSR.ALG_EH_AES256));
                Assert.False(prn.emsrIsEncryptionSupported(EMSR.ALG_EH_ECC));
                // Choosing a supported algorithm with null as the second argument must complete
                // without an exception.
                prn.emsrSetEncryption(EMSR.ALG_EH_AES256, null);
            }
        }

        [Fact]
        public void AHeadErrorStatusThrowsItsError()
        {
            using (StandIn printer = new StandIn("DPP-450"))
            {
                Printer prn = printer.Connect();
                // Asking for an algorithm the head does not support is rejected as a syntax error
                // with -11004.
                EMSRException e = Assert.Throws<EMSRException>(() => prn.emsrSetEncryption(EMSR.ALG_EH_ECC, null));
                Assert.Equal(-11004, e.errorCode);
                Assert.Equal("Encrypted magnetic head command syntax error", e.Message);
                prn.emsrEnable(true);
                // With the head enabled but no card given to StandIn, no tracks are read, and
                // fetching card data throws -11006.
                Assert.Equal(0, prn.emsrGetReadTracks());
                e = Assert.Throws<EMSRException>(() => prn.emsrGetEncryptedCardData());
                Assert.Equal(-11006, e.errorCode);
            }
        }

        [Fact]
        public void CardDataIsReadEncrypted()
        {
            using (StandIn printer = new StandIn("DPP-450", Card))
            {
                Printer prn = printer.Connect();
                // The tracks value is 0 until the head is enabled, and 3 once it is enabled with
                // Card present.
                Assert.Equal(0, prn.emsrGetReadTracks());
                prn.emsrEnable(true);
                Assert.Equal(3, prn.emsrGetReadTracks());

                byte[] key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
                prn.emsrLoadKeyRaw(KeyPacket(EMSR.KEY_AES256_ENC1, 2, key));
                byte[] serial = prn.emsrGetDUKPTSerial();
                byte[] data = prn.emsrGetEncryptedCardData();
                // The first six bytes echo the algorithm, the key id, three zeros and the key
                // version 2 just loaded.
                Assert.Equal(new byte[] { EMSR.ALG_EH_AES256, EMSR.KEY_AES256_ENC1, 0, 0, 0, 2 }, data.Take(6));
                // Bytes 6 and 7 hold the plaintext length big-endian. For Card, data[6] = 0 and
                // data[7] = 58 give 58.
                int length = (data[6] << 8) | data[7];
                using (Aes aes = Aes.Create())
                {
                    aes.Key = key;
                    // Aes.Create defaults to CBC, so decryption runs under CBC with a zero IV.
                    // With PaddingMode.None the ciphertext after byte 8 must be a whole number of
                    // 16-byte blocks (at least 64 bytes for 58 characters), so only the first
                    // length bytes of the plaintext are compared.
                    aes.IV = new byte[16];
                    aes.Padding = PaddingMode.None;
                    byte[] text = aes.CreateDecryptor().TransformFinalBlock(data, 8, data.Length - 8);
                    Assert.Equal(Card, Encoding.ASCII.GetString(text, 0, length));
                }
                Assert.Equal(10, serial.Length);
                // The DUKPT serial is 10 bytes long. The serial taken before the card read must
                // differ from one taken after it.
                Assert.NotEqual(serial, prn.emsrGetDUKPTSerial());
            }
        }

        [Fact]
        public void FirmwareUpdateLoadsTheNewVersion()
        {
            using (StandIn printer = new StandIn("DPP-450"))
            {
                Printer prn = printer.Connect();
                // The image is a 16-byte, space-padded model name, then the bytes 2 and 1, then
                // 600 zero bytes. The model is read back trimmed, and the version as 2 × 100 + 1 =
                // 201.
                byte[] firmware = Encoding.ASCII.GetBytes("EMSR-AES256-V2  ").Concat(new byte[] { 2, 1 }).Concat(new byte[600]).ToArray();
                Assert.Equal("EMSR-AES256-V2", prn.emsrGetFirmwareModel(firmware));
                Assert.Equal(201, prn.emsrGetFirmwareVersion(firmware));
                List<string> progress = new List<string>();
                // The callback records each progress report. The test pins the exact six-step
                // sequence, so any change in how the update steps through the 618-byte image shows
                // up here.
                prn.emsrUpdateFirmware(new byte[] { 0x16, 1, 2, 3 }, firmware, (percent, message) => progress.Add(percent + " " + message));
                Assert.Equal(new[] { "0 Initializing", "41 Writing", "82 Writing", "100 Writing", "100 Finalizing", "100 Complete" }, progress);
                // After the update, the head reports the new model and version instead of
                // EMSR-AES256 and 105.
                Assert.Equal(201, prn.emsrGetFWVersion());
                Assert.Equal("EMSR-AES256-V2", prn.emsrGetModel());
            }
        }

        [Fact]
        public void TamperModeMarksTheHeadAndRefusesKeys()
        {
            using (StandIn printer = new StandIn("DPP-450"))
            {
                Printer prn = printer.Connect();
                // Once tamper mode is entered, both the direct query and the key list report
                // tampering, and loading a key is refused with -11021.
                prn.emsrEnterTamperMode();
                Assert.True(prn.emsrIsTampered());
                Assert.True(prn.emsrGetKeysInfo().tampered);
                EMSRException e = Assert.Throws<EMSRException>(() => prn.emsrLoadKeyRaw(KeyPacket(EMSR.KEY_TMK, 8, new byte[16])));
                Assert.Equal(-11021, e.errorCode);
            }
        }
    }
}
