namespace EvleDor
{
    using System;
    using System.Runtime.CompilerServices;

    internal class Errors
    {
        public const int DT_ENONE = 0;
        public const int DT_EGENERAL = -1;
        public const int DT_ECREATE = -2;
        public const int DT_EOPEN = -3;
        public const int DT_ECLOSE = -4;
        public const int DT_EBUSY = -5;
        public const int DT_ETIMEOUT = -6;
        public const int DT_ENOSUPPORTED = -7;
        public const int DT_EMEMORY = -8;
        public const int DT_EPARAM = -9;
        public const int DT_EIO = -10;
        public const int DT_ECRC = -11;
        public const int DT_EFLASH = -12;
        public const int DT_EEEPROM = -13;
        public const int DT_EDEVICE = -14;
        public const int DT_ENOIMPLEMENTED = -15;
        public const int DT_ENOEXIST = -16;
        public const int DT_EINVALID_CMD = -17;
        public const int DT_ENOT_EXIST_OBJECT = -18;
        public const int DT_ENOMORE = -19;
        public const int DT_EFAILED = -20;
        public const int DT_EINVALID = -21;
        public const int DT_ENOT_REGISTERED = -22;
        public const int DT_MIFARE_EBASE = -10000;
        public const int DT_MIFARE_ETIMEOUT = -10001;
        public const int DT_MIFARE_ECOLLISION = -10002;
        public const int DT_MIFARE_EPARITY = -10003;
        public const int DT_MIFARE_EFRAME = -10004;
        public const int DT_MIFARE_ECRC = -10005;
        public const int DT_MIFARE_EFIFO = -10006;
        public const int DT_MIFARE_EEEPROM = -10007;
        public const int DT_MIFARE_EKEY = -10008;
        public const int DT_MIFARE_EGENERIC = -10009;
        public const int DT_MIFARE_EAUTHENTICATION = -10010;
        public const int DT_MIFARE_ECODE = -10011;
        public const int DT_MIFARE_EBIT = -10012;
        public const int DT_MIFARE_EACCESS = -10013;
        public const int DT_MIFARE_EVALUE = -10014;
        public const int DT_EMSR_EBASE = -11000;
        public const int DT_EMSR_EINVALID_COMMAND = -11001;
        public const int DT_EMSR_ENO_PERMISSION = -11002;
        public const int DT_EMSR_ECARD = -11003;
        public const int DT_EMSR_ESYNTAX = -11004;
        public const int DT_EMSR_ENO_RESPONSE = -11005;
        public const int DT_EMSR_ENO_DATA = -11006;
        public const int DT_EMSR_EINVALID_LENGTH = -11020;
        public const int DT_EMSR_ETAMPERED = -11021;
        public const int DT_EMSR_EINVALID_SIGNATURE = -11022;
        public const int DT_EMSR_EHARDWARE = -11023;
        public const int DT_PPAD_EBASE = -16500;
        public const int DT_PPAD_EGENERAL = -16501;
        public const int DT_PPAD_EINVALID_COMMAND = -16502;
        public const int DT_PPAD_EINVALID_PARAMETER = -16503;
        public const int DT_PPAD_EINVALID_ADDRESS = -16504;
        public const int DT_PPAD_EINVALID_VALUE = -16505;
        public const int DT_PPAD_EINVALID_LENGTH = -16506;
        public const int DT_PPAD_ENO_PERMISSION = -16507;
        public const int DT_PPAD_ENO_DATA = -16508;
        public const int DT_PPAD_ETIMEOUT = -16509;
        public const int DT_PPAD_EINVALID_KEY_NUMBER = -16510;
        public const int DT_PPAD_EINVALID_KEY_ATTRIBUTES = -16511;
        public const int DT_PPAD_EINVALID_DEVICE = -16512;
        public const int DT_PPAD_ENOT_SUPPORTED = -16513;
        public const int DT_PPAD_EPIN_LIMIT_EXCEEDED = -16514;
        public const int DT_PPAD_EFLASH = -16515;
        public const int DT_PPAD_EHARDWARE = -16516;
        public const int DT_PPAD_EINVALID_CRC = -16517;
        public const int DT_PPAD_ECANCELLED = -16518;
        public const int DT_PPAD_EINVALID_SIGNATURE = -16519;
        public const int DT_PPAD_EINVALID_HEADER = -16520;
        public const int DT_PPAD_EINVALID_PASSWORD = -16521;
        public const int DT_PPAD_EINVALID_KEY_FORMAT = -16522;
        public const int DT_PPAD_ESCR = -16523;
        public const int DT_PPAD_EHAL = -16524;
        public const int DT_PPAD_EINVALID_KEY = -16525;
        public const int DT_PPAD_EINVALID_PIN = -16526;
        public const int DT_PPAD_EINVALID_REMAINDER = -16527;
        public const int DT_PPAD_ENOT_INITIALIZED = -16528;
        public const int DT_PPAD_ELIMIT_REACHED = -16529;
        public const int DT_PPAD_EINVALID_SEQUENCE = -16530;
        public const int DT_PPAD_ENOT_PERMITTED = -16531;
        public const int DT_PPAD_ENO_TMK = -16532;
        public const int DT_PPAD_EWRONG_KEY = -16533;
        public const int DT_PPAD_EDUPLICATE_KEY = -16534;

        public static string getErrorDescription(int code)
        {
            if (code <= -11001)
            {
                if (code <= -16501)
                {
                    if (code <= -16516)
                    {
                        switch (code)
                        {
                            case -16534:
                                return "Duplicated key";

                            case -16533:
                                return "Wrong key format";

                            case -16532:
                                return "TMK is not loaded. The action cannot be executed";

                            case -16531:
                                return "The action is not permited";

                            case -16530:
                                return "Invalid sequence";

                            case -16529:
                                return "Limit reached";

                            case -16528:
                                return "Not initialized";

                            case -16527:
                                return "Issuer or ICC key invalid remainder length";

                            case -16526:
                                return "The PIN length is <4 or >12";

                            case -16525:
                                return "Invalid key (or missing)";

                            case -16524:
                                return "Error code is returned from HAL functions";

                            case -16523:
                                return "Error in smart card reader";

                            case -16522:
                                return "Invalid key format";

                            case -16521:
                                return "Incorrent password";

                            case -16520:
                                return "Invalid data in header";

                            case -16519:
                                return "Invalid signature";

                            case -16518:
                                return "The button CANCEL is pressed";

                            case -16517:
                                return "Inalid CRC";

                            case -16516:
                                return "Hardware error";
                        }
                    }
                    else
                    {
                        switch (code)
                        {
                            case -16515:
                                return "Error in flash commands";

                            case -16514:
                                return "Pin entering limit exceed";

                            case -16513:
                                return "Operation not supported";

                            case -16512:
                                return "Calling of non-existing device";

                            case -16511:
                                return "Invalid key attributes (usage)";

                            case -16510:
                                return "Invalid key number";

                            case -16509:
                                return "Timeout occured";

                            case -16508:
                                return "There is no data to be returned";

                            case -16507:
                                return "The action is not permitted in current state";

                            case -16506:
                                return "Length is outside limits";

                            case -16505:
                                return "Value is outside limits";

                            case -16504:
                                return "Address is outside limits";

                            case -16503:
                                return "Invalid paremeter";

                            case -16502:
                                return "Invalid command or subcommand code";

                            case -16501:
                                return "Generic error";
                        }
                    }
                }
                else
                {
                    switch (code)
                    {
                        case -11023:
                            return "Encrypted magnetic head hardware failure";

                        case -11022:
                            return "Encrypted magnetic head invalid signature";

                        case -11021:
                            return "Encrypted magnetic head is tampered";

                        case -11020:
                            return "Encrypted magnetic head invalid data length";

                        case -11006:
                            return "Encrypted magnetic head no data available";

                        case -11005:
                            return "Encrypted magnetic head command no response from the magnetic chip";

                        case -11004:
                            return "Encrypted magnetic head command syntax error";

                        case -11003:
                            return "Encrypted magnetic head card error";

                        case -11002:
                            return "Encrypted magnetic head no permission error";

                        case -11001:
                            return "Encrypted magnetic head invalid command sent";
                    }
                }
            }
            else
            {
                switch (code)
                {
                    case 0:
                        return "Operation successful";

                    case -1:
                        return "General error / Unknown error";

                    case -2:
                        return "Create error";

                    case -3:
                        return "Open error";

                    case -4:
                        return "Close error";

                    case -5:
                        return "Device or resource busy";

                    case -6:
                        return "Timeout expired";

                    case -7:
                        return "Unsupported method or operation";

                    case -8:
                        return "Memory allocation error";

                    case -9:
                        return "Invalid parameter";

                    case -10:
                        return "Input/Output error";

                    case -11:
                        return "CRC error";

                    case -12:
                        return "Flash error";

                    case -13:
                        return "EEPROM error";

                    case -14:
                        return "Device error";

                    case -15:
                        return "The operation is not implemented";

                    case -16:
                        return "The device or resource does not exists";

                    case -17:
                        return "Invalid command";

                    case -18:
                        return "Not exist object";

                    case -19:
                        return "No more items";

                    case -20:
                        return "Command Failed";

                    case -21:
                        return "Invalid command";

                    case -22:
                        return "Not registered";
                }
            }
            return "Command failed";
        }

        public static void Throw(int error)
        {
            throw new DeviceException(getErrorDescription(error), error);
        }
    }
}
