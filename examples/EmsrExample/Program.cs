/*
 * Drives a printer's magnetic head from start to finish over a serial port. It opens the port at
 * 115200 baud with RTS handshaking and identifies the printer, then queries the head, loads a key
 * and sets encryption. It then reads card data, updates firmware when enough arguments are given,
 * and puts the head into tamper mode before closing the port. All head calls go through one
 * Printer object, and connect must run before prn.info is read.
 */
using System;
using System.IO;
using System.IO.Ports;
using ALNENORManager;

namespace EmsrExample
{
    //Connects a Printer on a serial port and calls each magnetic head (EMSR) job once:
    //  EmsrExample PORT [FIRMWARE SIGNATURE]
    static class Program
    {
        static void Main(string[] args)
        {
            SerialPort port = new SerialPort(args[0], 115200) { Handshake = Handshake.RequestToSend };
            port.Open();
            Printer prn = new Printer(port);
            prn.connect();
            Console.WriteLine("Printer: " + prn.info.name);

            EMSRDeviceInfo info = prn.emsrGetInfo();
            Console.WriteLine("Head: " + info.ident + " " + info.firmwareVersionString + ", serial " + BitConverter.ToString(info.serial));
            Console.WriteLine("Model " + prn.emsrGetModel() + ", version " + prn.emsrGetFWVersion() + ", serial " + BitConverter.ToString(prn.emsrGetSerialNumber()));

            EMSRKeysInfo keys = prn.emsrGetKeysInfo();
            foreach (EMSRKeyInfo key in keys.keys)
                Console.WriteLine("Key " + EMSR.getKeyName(key.id) + ": version " + keys.getKeyVersion(key.id));
            // A 22-byte raw key packet, zero except for the three bytes set below, passed as is to
            // emsrLoadKeyRaw.
            byte[] tmk = new byte[22];
            tmk[0] = 0x2A;
            tmk[1] = EMSR.KEY_TMK;
            tmk[5] = 1;
            prn.emsrLoadKeyRaw(tmk);
            Console.WriteLine("TMK loaded: version " + prn.emsrGetKeyVersion(EMSR.KEY_TMK) + ", tampered: " + prn.emsrIsTampered());

            Console.WriteLine("AES256 supported: " + prn.emsrIsEncryptionSupported(EMSR.ALG_EH_AES256));
            prn.emsrSetEncryption(EMSR.ALG_EH_AES256, null);

            prn.emsrEnable(true);
            Console.WriteLine("Tracks read: " + prn.emsrGetReadTracks());
            // Only EMSRException is caught here, so a head error prints its message and the later
            // steps still run; any other exception ends the program.
            try
            {
                Console.WriteLine("Encrypted card data: " + BitConverter.ToString(prn.emsrGetEncryptedCardData()));
            }
            catch (EMSRException e)
            {
                Console.WriteLine("Encrypted card data: " + e.Message);
            }
            Console.WriteLine("DUKPT serial: " + BitConverter.ToString(prn.emsrGetDUKPTSerial()));

            // Firmware update needs all three arguments: args[1] is the image, args[2] the
            // signature. With only two arguments, args[1] is ignored.
            if (args.Length > 2)
            {
                byte[] firmware = File.ReadAllBytes(args[1]);
                Console.WriteLine("Firmware file: " + prn.emsrGetFirmwareModel(firmware) + " " + prn.emsrGetFirmwareVersion(firmware));
                // The signature goes first and the image second, and the delegate prints each
                // progress report as it arrives.
                prn.emsrUpdateFirmware(File.ReadAllBytes(args[2]), firmware, delegate(int percent, string message)
                {
                    Console.WriteLine(percent + "% " + message);
                });
                Console.WriteLine("Head now: " + prn.emsrGetModel() + " " + prn.emsrGetFWVersion());
            }

            prn.emsrEnterTamperMode();
            Console.WriteLine("Tampered: " + prn.emsrIsTampered());
            port.Close();
        }
    }
}
