/*
 * Maps numeric device error codes to English descriptions and raises them as DeviceException. The
 * codes are negative and grouped in bands: general errors from 0 down to -22, the DT_MIFARE band
 * from -10000, magnetic head errors from -11000 and pinpad errors from -16500. getErrorDescription
 * chooses a band by nested threshold comparisons before it switches on the exact code, and Throw
 * wraps the text together with the code. Any code that reaches no case, including positive values
 * and several band bases, gets the generic text "Command failed".
 */
namespace EvleDor
{

    internal class Errors
    {
        /// <summary>
        /// General band: 0 means success and each failure is one step more negative, down to -22.
        /// These are the only codes the outer else branch of getErrorDescription describes.
        /// </summary>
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
        /// <summary>
        /// This band lies above -11001, so getErrorDescription sends every code from -10000 to
        /// -10014 to the general switch, where none of them has a case, and each comes back as
        /// "Command failed".
        /// </summary>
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
        /// <summary>
        /// DT_EMSR_EBASE itself (-11000) is above -11001 and falls to the general switch. The other
        /// head codes, including the jump from -11006 to -11020, reach the head switch.
        /// </summary>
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
        /// <summary>
        /// Pinpad band from -16500 down to -16534. The base value is above -16501, so it reaches
        /// the head switch and matches nothing there.
        /// </summary>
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

        /// <summary>
        /// Chooses a range first and then looks for an exact match. Worked paths: -16534 is at or
        /// below -11001, -16501 and -16516, so the first pinpad switch gives "Duplicated key";
        /// -16510 passes the first two tests but not -16516, so the second pinpad switch gives
        /// "Invalid key number"; -11023 fails the -16501 test and reaches the head switch; -6 fails
        /// the first test and reaches the general switch. A new code gets its text only if its case
        /// sits inside the branch whose thresholds admit it.
        /// </summary>
        public static string getErrorDescription(int code)
        {
            // Everything at or below -11001 is treated as a head or pinpad code; everything above
            // it, including positive numbers, goes to the general switch at the bottom.
            if (code <= DT_EMSR_EINVALID_COMMAND)
            {
                if (code <= DT_PPAD_EGENERAL)
                {
                    // Splits the pinpad band at -16516, so the two switches cover -16534 to -16516
                    // and -16515 to -16501.
                    if (code <= DT_PPAD_EHARDWARE)
                    {
                        switch (code)
                        {
                            case DT_PPAD_EDUPLICATE_KEY:
                                return "Duplicated key";

                            case DT_PPAD_EWRONG_KEY:
                                return "Wrong key format";

                            case DT_PPAD_ENO_TMK:
                                return "TMK is not loaded. The action cannot be executed";

                            case DT_PPAD_ENOT_PERMITTED:
                                return "The action is not permited";

                            case DT_PPAD_EINVALID_SEQUENCE:
                                return "Invalid sequence";

                            case DT_PPAD_ELIMIT_REACHED:
                                return "Limit reached";

                            case DT_PPAD_ENOT_INITIALIZED:
                                return "Not initialized";

                            case DT_PPAD_EINVALID_REMAINDER:
                                return "Issuer or ICC key invalid remainder length";

                            case DT_PPAD_EINVALID_PIN:
                                return "The PIN length is <4 or >12";

                            case DT_PPAD_EINVALID_KEY:
                                return "Invalid key (or missing)";

                            case DT_PPAD_EHAL:
                                return "Error code is returned from HAL functions";

                            case DT_PPAD_ESCR:
                                return "Error in smart card reader";

                            case DT_PPAD_EINVALID_KEY_FORMAT:
                                return "Invalid key format";

                            case DT_PPAD_EINVALID_PASSWORD:
                                return "Incorrent password";

                            case DT_PPAD_EINVALID_HEADER:
                                return "Invalid data in header";

                            case DT_PPAD_EINVALID_SIGNATURE:
                                return "Invalid signature";

                            case DT_PPAD_ECANCELLED:
                                return "The button CANCEL is pressed";

                            case DT_PPAD_EINVALID_CRC:
                                return "Inalid CRC";

                            case DT_PPAD_EHARDWARE:
                                return "Hardware error";
                        }
                    }
                    else
                    {
                        switch (code)
                        {
                            case DT_PPAD_EFLASH:
                                return "Error in flash commands";

                            case DT_PPAD_EPIN_LIMIT_EXCEEDED:
                                return "Pin entering limit exceed";

                            case DT_PPAD_ENOT_SUPPORTED:
                                return "Operation not supported";

                            case DT_PPAD_EINVALID_DEVICE:
                                return "Calling of non-existing device";

                            case DT_PPAD_EINVALID_KEY_ATTRIBUTES:
                                return "Invalid key attributes (usage)";

                            case DT_PPAD_EINVALID_KEY_NUMBER:
                                return "Invalid key number";

                            case DT_PPAD_ETIMEOUT:
                                return "Timeout occured";

                            case DT_PPAD_ENO_DATA:
                                return "There is no data to be returned";

                            case DT_PPAD_ENO_PERMISSION:
                                return "The action is not permitted in current state";

                            case DT_PPAD_EINVALID_LENGTH:
                                return "Length is outside limits";

                            case DT_PPAD_EINVALID_VALUE:
                                return "Value is outside limits";

                            case DT_PPAD_EINVALID_ADDRESS:
                                return "Address is outside limits";

                            case DT_PPAD_EINVALID_PARAMETER:
                                return "Invalid paremeter";

                            case DT_PPAD_EINVALID_COMMAND:
                                return "Invalid command or subcommand code";

                            case DT_PPAD_EGENERAL:
                                return "Generic error";
                        }
                    }
                }
                else
                {
                    // Codes from -16500 up to -11001 arrive here. Only the ten DT_EMSR values
                    // listed have text, and anything else in that span falls through to the
                    // generic text.
                    switch (code)
                    {
                        case DT_EMSR_EHARDWARE:
                            return "Encrypted magnetic head hardware failure";

                        case DT_EMSR_EINVALID_SIGNATURE:
                            return "Encrypted magnetic head invalid signature";

                        case DT_EMSR_ETAMPERED:
                            return "Encrypted magnetic head is tampered";

                        case DT_EMSR_EINVALID_LENGTH:
                            return "Encrypted magnetic head invalid data length";

                        case DT_EMSR_ENO_DATA:
                            return "Encrypted magnetic head no data available";

                        case DT_EMSR_ENO_RESPONSE:
                            return "Encrypted magnetic head command no response from the magnetic chip";

                        case DT_EMSR_ESYNTAX:
                            return "Encrypted magnetic head command syntax error";

                        case DT_EMSR_ECARD:
                            return "Encrypted magnetic head card error";

                        case DT_EMSR_ENO_PERMISSION:
                            return "Encrypted magnetic head no permission error";

                        case DT_EMSR_EINVALID_COMMAND:
                            return "Encrypted magnetic head invalid command sent";
                    }
                }
            }
            else
            {
                // DT_EINVALID_CMD and DT_EINVALID both return "Invalid command", so the message
                // alone does not tell them apart; errorCode on the exception does.
                switch (code)
                {
                    case DT_ENONE:
                        return "Operation successful";

                    case DT_EGENERAL:
                        return "General error / Unknown error";

                    case DT_ECREATE:
                        return "Create error";

                    case DT_EOPEN:
                        return "Open error";

                    case DT_ECLOSE:
                        return "Close error";

                    case DT_EBUSY:
                        return "Device or resource busy";

                    case DT_ETIMEOUT:
                        return "Timeout expired";

                    case DT_ENOSUPPORTED:
                        return "Unsupported method or operation";

                    case DT_EMEMORY:
                        return "Memory allocation error";

                    case DT_EPARAM:
                        return "Invalid parameter";

                    case DT_EIO:
                        return "Input/Output error";

                    case DT_ECRC:
                        return "CRC error";

                    case DT_EFLASH:
                        return "Flash error";

                    case DT_EEEPROM:
                        return "EEPROM error";

                    case DT_EDEVICE:
                        return "Device error";

                    case DT_ENOIMPLEMENTED:
                        return "The operation is not implemented";

                    case DT_ENOEXIST:
                        return "The device or resource does not exists";

                    case DT_EINVALID_CMD:
                        return "Invalid command";

                    case DT_ENOT_EXIST_OBJECT:
                        return "Not exist object";

                    case DT_ENOMORE:
                        return "No more items";

                    case DT_EFAILED:
                        return "Command Failed";

                    case DT_EINVALID:
                        return "Invalid command";

                    case DT_ENOT_REGISTERED:
                        return "Not registered";
                }
            }
            // Every code that matched no case ends here, for example -10005 or 7.
            return "Command failed";
        }

        /// <summary>
        /// Never returns normally. Each call throws a DeviceException whose message is the
        /// description and whose errorCode is the argument; Throw(-6) gives "Timeout expired" with
        /// code -6.
        /// </summary>
        public static void Throw(int error)
        {
            throw new DeviceException(getErrorDescription(error), error);
        }
    }
}
