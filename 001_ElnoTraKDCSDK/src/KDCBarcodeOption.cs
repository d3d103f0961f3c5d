/*
 * Keeps a table of barcode options, each with an on/off flag and its bit position in a 32-bit
 * laser mask and in a 64-bit camera mask, where -1 means that engine has no bit for the option.
 * Callers change the flags through Enable, Disable, EnableDefault and DisableAll, and read them
 * back through isEnabled or as lists. GetCommandBytesString turns the current flags into a hex
 * mask string for an engine type. Initialize goes the other way: it clears every flag, then sets
 * those whose bit is 1 in a received byte array. Most methods swallow exceptions and return null,
 * false or a partly built result instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ElnoTra.KDC.SDK
{
    /// <summary>
    /// Each entry pairs an option with its laser and camera bit positions, a symbology tag and an
    /// enabled flag; those flags are the state every public and internal method reads or writes.
    /// </summary>
    public class KDCBarcodeOption : IKDCBarcodeOption
    {
        /// <summary>
        /// Assigned once in the constructor and not replaced afterwards. The list methods and the
        /// bulk toggles check it for null, while Enable, Disable and isEnabled rely on their
        /// exception handlers instead.
        /// </summary>
        Dictionary<BarcodeOptions, BarcodeOptionsIndexPosition> _barcodeOptIndex = null;

        /// <summary>
        /// Fills the table entry by entry. An index of -1 marks an option that engine lacks: such
        /// entries are skipped when masks are built or read, but they still appear in the option
        /// lists. No two entries share a camera index or a laser index, so each mask bit maps to at
        /// most one option.
        /// </summary>
        public KDCBarcodeOption()
        {
            
            // Any exception here, such as Add meeting a key it already holds, is swallowed, and
            // the table keeps whatever entries were added before it.
            try
            {
                _barcodeOptIndex = new Dictionary<BarcodeOptions, BarcodeOptionsIndexPosition>();

                // Bit 0 in both masks. Enabled alone on a laser engine it yields the bytes
                // {01,00,00,00}, which GetCommandBytesString prints as "00000001".
                _barcodeOptIndex.Add(BarcodeOptions.CODABAR_TRANSMIT_START_STOP, 
                    new BarcodeOptionsIndexPosition() { LaserModelIndex = 0, 
                        CameraModelIndex = 0, 
                        ApplidSymbology = Symbology.CODABAR, 
                        SymbologyType = SymbologyType.SYMBOLOGY_1D });

                // Camera-only: with LaserModelIndex -1 this option never sets a laser bit and is
                // never switched on by a laser value in Initialize.
                _barcodeOptIndex.Add(BarcodeOptions.CODABAR_CHECK_DIGIT_VERIFY_NO_TRANSMIT,
                    new BarcodeOptionsIndexPosition() { LaserModelIndex = -1,
                        CameraModelIndex = 1,
                        ApplidSymbology = Symbology.CODABAR, 
                        SymbologyType = SymbologyType.SYMBOLOGY_1D });

                _barcodeOptIndex.Add(BarcodeOptions.CODABAR_CHECK_DIGIT_VERIFY_TRANSMIT,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 2,
                        ApplidSymbology = Symbology.CODABAR, 
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.CODABAR_CONCATENATION_ON,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 3,
                        ApplidSymbology = Symbology.CODABAR,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.CODABAR_CONCATENATION_REQUIRE,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 4,
                        ApplidSymbology = Symbology.CODABAR,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                // Camera indices 5 to 7 belong to no entry, so those bits are zero in every camera
                // mask built here and are ignored when a mask is read.
                _barcodeOptIndex.Add(BarcodeOptions.CODE39_TRANSMIT_START_STOP,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 8,
                        ApplidSymbology = Symbology.CODE39,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                // Laser bit 7 is the top bit of laser byte 0 (7 / 8 = 0, 7 % 8 = 7), value 0x80,
                // which the laser string prints last: "00000080".
                _barcodeOptIndex.Add(BarcodeOptions.CODE39_CHECK_DIGIT_VERIFY_NO_TRANSMIT,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = 7,
                        CameraModelIndex = 9,
                        ApplidSymbology = Symbology.CODE39,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.CODE39_CHECK_DIGIT_VERIFY_TRANSMIT,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 10,
                        ApplidSymbology = Symbology.CODE39,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.CODE39_APPEND_ON,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 11,
                        ApplidSymbology = Symbology.CODE39,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.CODE39_FULL_ASCII_ON,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 12,
                        ApplidSymbology = Symbology.CODE39,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                // Camera indices 13 to 15 are unused, so this entry sits at bit 0 of camera byte 2
                // (16 / 8 = 2, 16 % 8 = 0).
                _barcodeOptIndex.Add(BarcodeOptions.I2OF5_CHECK_DIGIT_VERIFY_NO_TRANSMIT,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 16,
                        ApplidSymbology = Symbology.INTERLEAVED2OF5,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.I2OF5_CHECK_DIGIT_VERIFY_TRANSMIT,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 17,
                        ApplidSymbology = Symbology.INTERLEAVED2OF5,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.CODE11_CHECK_DIGIT,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 20,
                        ApplidSymbology = Symbology.CODE11,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.CODE128_ISBT_CONCATENATION_ON,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 21,
                        ApplidSymbology = Symbology.CODE128,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                // One of the options present in both masks (laser bit 2, camera bit 22), so its
                // flag survives a round trip on either engine type.
                _barcodeOptIndex.Add(BarcodeOptions.TELEPEN_AIM_OUTPUT_AIM,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = 2,
                        CameraModelIndex = 22,
                        ApplidSymbology = Symbology.TELEPEN,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.POSI_CODE_AB_LIMITED_A_ON,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 30,
                        ApplidSymbology = Symbology.POSICODE,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                // Laser bit 16 lands in laser byte 2 at bit 0 (16 / 8 = 2, 16 % 8 = 0). Enabled
                // alone it gives the bytes {00,00,01,00}, printed as "00010000".
                _barcodeOptIndex.Add(BarcodeOptions.POSI_CODE_AB_LIMITED_B_ON,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = 16,
                        CameraModelIndex = 31,
                        ApplidSymbology = Symbology.POSICODE,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                // From here the camera indices run without gaps from 32 to 62, all in the second
                // four-byte group that the camera string prints after the '#'.
                _barcodeOptIndex.Add(BarcodeOptions.UPCA_CHECK_DIGIT_VERIFY,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 32,
                        ApplidSymbology = Symbology.UPCA,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.UPCA_NUMBER_SYSTEM_ON,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 33,
                        ApplidSymbology = Symbology.UPCA,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.UPCA_2DIGIT_ADDENDA_ON,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 34,
                        ApplidSymbology = Symbology.UPCA,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.UPCA_5DIGIT_ADDENDA_ON,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 35,
                        ApplidSymbology = Symbology.UPCA,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.UPCA_ADDENDA_REQUIRED,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 36,
                        ApplidSymbology = Symbology.UPCA,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.UPCA_ADDENDA_SEPARATOR_ON,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 37,
                        ApplidSymbology = Symbology.UPCA,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.UPCA_EXTENDED_COUPON_CODE_ON,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 38,
                        ApplidSymbology = Symbology.UPCA,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.UPCE_EXPAND_ON,
                     new BarcodeOptionsIndexPosition()
                     {
                         LaserModelIndex = -1,
                         CameraModelIndex = 39,
                         ApplidSymbology = Symbology.UPCE,
                         SymbologyType = SymbologyType.SYMBOLOGY_1D
                     });

                _barcodeOptIndex.Add(BarcodeOptions.UPCE_ADDENDA_REQUIRED,
                     new BarcodeOptionsIndexPosition()
                     {
                         LaserModelIndex = -1,
                         CameraModelIndex = 40,
                         ApplidSymbology = Symbology.UPCE,
                         SymbologyType = SymbologyType.SYMBOLOGY_1D
                     });

                _barcodeOptIndex.Add(BarcodeOptions.UPCE_ADDENDA_SEPARATOR_ON,
                     new BarcodeOptionsIndexPosition()
                     {
                         LaserModelIndex = -1,
                         CameraModelIndex = 41,
                         ApplidSymbology = Symbology.UPCE,
                         SymbologyType = SymbologyType.SYMBOLOGY_1D
                     });

                _barcodeOptIndex.Add(BarcodeOptions.UPCE_CHECK_DIGIT_ON,
                     new BarcodeOptionsIndexPosition()
                     {
                         LaserModelIndex = -1,
                         CameraModelIndex = 42,
                         ApplidSymbology = Symbology.UPCE,
                         SymbologyType = SymbologyType.SYMBOLOGY_1D
                     });

                _barcodeOptIndex.Add(BarcodeOptions.UPCE_NUMBER_SYSTEM_ON,
                     new BarcodeOptionsIndexPosition()
                     {
                         LaserModelIndex = -1,
                         CameraModelIndex = 43,
                         ApplidSymbology = Symbology.UPCE,
                         SymbologyType = SymbologyType.SYMBOLOGY_1D
                     });

                _barcodeOptIndex.Add(BarcodeOptions.UPCE_2DIGIT_ADDENDA_ON,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 44,
                        ApplidSymbology = Symbology.UPCE,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.UPCE_5DIGIT_ADDENDA_ON,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 45,
                        ApplidSymbology = Symbology.UPCE,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.EAN13_CHECK_DIGIT_VERIFY,
                    new BarcodeOptionsIndexPosition()
                    {
                        LaserModelIndex = -1,
                        CameraModelIndex = 46,
                        ApplidSymbology = Symbology.EAN13,
                        SymbologyType = SymbologyType.SYMBOLOGY_1D
                    });

                _barcodeOptIndex.Add(BarcodeOptions.EAN13_2DIGIT_ADDENDA_ON,
                   new BarcodeOptionsIndexPosition()
                   {
                       LaserModelIndex = -1,
                       CameraModelIndex = 47,
                       ApplidSymbology = Symbology.EAN13,
                       SymbologyType = SymbologyType.SYMBOLOGY_1D
                   });

                _barcodeOptIndex.Add(BarcodeOptions.EAN13_5DIGIT_ADDENDA_ON,
                   new BarcodeOptionsIndexPosition()
                   {
                       LaserModelIndex = -1,
                       CameraModelIndex = 48,
                       ApplidSymbology = Symbology.EAN13,
                       SymbologyType = SymbologyType.SYMBOLOGY_1D
                   });

                _barcodeOptIndex.Add(BarcodeOptions.EAN13_ADDENDA_REQUIRED,
                   new BarcodeOptionsIndexPosition()
                   {
                       LaserModelIndex = -1,
                       CameraModelIndex = 49,
                       ApplidSymbology = Symbology.EAN13,
                       SymbologyType = SymbologyType.SYMBOLOGY_1D
                   });

                _barcodeOptIndex.Add(BarcodeOptions.EAN13_ADDENDA_SEPARATOR_ON,
                   new BarcodeOptionsIndexPosition()
                   {
                       LaserModelIndex = -1,
                       CameraModelIndex = 50,
                       ApplidSymbology = Symbology.EAN13,
                       SymbologyType = SymbologyType.SYMBOLOGY_1D
                   });

                _barcodeOptIndex.Add(BarcodeOptions.EAN13_ISBN_TRANSLATOR_ON,
                   new BarcodeOptionsIndexPosition()
                   {
                       LaserModelIndex = -1,
                       CameraModelIndex = 51,
                       ApplidSymbology = Symbology.EAN13,
                       SymbologyType = SymbologyType.SYMBOLOGY_1D
                   });

                // Camera bit 52 falls in byte 6 at bit 4 (52 / 8 = 6, 52 % 8 = 4), value 0x10.
                // Enabled alone it gives the camera string "00000000#00100000".
                _barcodeOptIndex.Add(BarcodeOptions.POSTNET_CHECK_DIGIT_TRANSMIT,
                   new BarcodeOptionsIndexPosition()
                   {
                       LaserModelIndex = -1,
                       CameraModelIndex = 52,
                       ApplidSymbology = Symbology.POSTNET,
                       SymbologyType = SymbologyType.SYMBOLOGY_2D
                   });

                _barcodeOptIndex.Add(BarcodeOptions.PLANETCODE_CHECK_DIGIT_TRANSMIT,
                   new BarcodeOptionsIndexPosition()
                   {
                       LaserModelIndex = -1,
                       CameraModelIndex = 53,
                       ApplidSymbology = Symbology.PLANET_CODE,
                       SymbologyType = SymbologyType.SYMBOLOGY_2D
                   });

                // The EAN8 entries occupy camera indices 54 to 58, which span byte 6 (bits 6 and
                // 7) and byte 7 (bits 0 to 2).
                _barcodeOptIndex.Add(BarcodeOptions.EAN8_VERIFY_CHECK_DIGIT,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = -1,
                          CameraModelIndex = 54,
                          ApplidSymbology = Symbology.EAN8,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });

                _barcodeOptIndex.Add(BarcodeOptions.EAN8_2DIGIT_ADDENDA_ON,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = -1,
                          CameraModelIndex = 55,
                          ApplidSymbology = Symbology.EAN8,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });

                _barcodeOptIndex.Add(BarcodeOptions.EAN8_5DIGIT_ADDENDA_ON,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = -1,
                          CameraModelIndex = 56,
                          ApplidSymbology = Symbology.EAN8,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });

                _barcodeOptIndex.Add(BarcodeOptions.EAN8_ADDENDA_REQUIRED,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = -1,
                          CameraModelIndex = 57,
                          ApplidSymbology = Symbology.EAN8,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });

                _barcodeOptIndex.Add(BarcodeOptions.EAN8_ADDENDA_SEPARATOR_ON,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = -1,
                          CameraModelIndex = 58,
                          ApplidSymbology = Symbology.EAN8,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });

                _barcodeOptIndex.Add(BarcodeOptions.MSI_VERIFY_CHECK_CHARACTER_TRANSMIT,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = -1,
                          CameraModelIndex = 59,
                          ApplidSymbology = Symbology.MSI,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });

                _barcodeOptIndex.Add(BarcodeOptions.MSI_VERSION_ON,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = -1,
                          CameraModelIndex = 60,
                          ApplidSymbology = Symbology.MSI,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });

                _barcodeOptIndex.Add(BarcodeOptions.MSI_128_EMULATION,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = -1,
                          CameraModelIndex = 61,
                          ApplidSymbology = Symbology.MSI,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });

                // Index 62 is the highest camera position in the table: bit 6 of byte 7, value
                // 0x40, printed first after the '#' as "#40000000".
                _barcodeOptIndex.Add(BarcodeOptions.MSI_RSS_EMULATION,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = -1,
                          CameraModelIndex = 62,
                          ApplidSymbology = Symbology.MSI,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });

                // This and the next eight LINEAR entries, through LINEAR_UPCA_AS_EAN13, are tagged
                // CODABAR, so GetBarcodeOptions(Symbology.CODABAR) returns them along with the
                // five CODABAR options. This one is laser-only: a camera mask neither carries it
                // nor sets it.
                _barcodeOptIndex.Add(BarcodeOptions.LINEAR_REVERSEDIRECTION,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = 4,
                          CameraModelIndex = -1,
                          ApplidSymbology = Symbology.CODABAR,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });
                // Present in both masks at different positions: laser index 9 is byte 1 bit 1,
                // while camera index 28 is byte 3 bit 4, so the same flag moves to a different
                // byte depending on the engine.
                _barcodeOptIndex.Add(BarcodeOptions.LINEAR_UPCE_AS_UPCA,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = 9,
                          CameraModelIndex = 28,
                          ApplidSymbology = Symbology.CODABAR,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });
                // Laser index 10 is byte 1 bit 2 (0x04), and camera index 26 is byte 3 bit 2
                // (0x04).
                _barcodeOptIndex.Add(BarcodeOptions.LINEAR_EAN8_AS_EAN13,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = 10,
                          CameraModelIndex = 26,
                          ApplidSymbology = Symbology.CODABAR,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });
                _barcodeOptIndex.Add(BarcodeOptions.LINEAR_UPCE_AS_EAN13,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = 11,
                          CameraModelIndex = 25,
                          ApplidSymbology = Symbology.CODABAR,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });
                // Laser-only, like the next three entries, so a camera mask never changes these
                // flags.
                _barcodeOptIndex.Add(BarcodeOptions.LINEAR_RETURNCHECKDIGIT,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = 12,
                          CameraModelIndex = -1,
                          ApplidSymbology = Symbology.CODABAR,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });
                _barcodeOptIndex.Add(BarcodeOptions.LINEAR_VERIFYCHECKDIGIT,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = 13,
                          CameraModelIndex = -1,
                          ApplidSymbology = Symbology.CODABAR,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });
                _barcodeOptIndex.Add(BarcodeOptions.LINEAR_WIDESCANANGLE,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = 14,
                          CameraModelIndex = -1,
                          ApplidSymbology = Symbology.CODABAR,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });
                _barcodeOptIndex.Add(BarcodeOptions.LINEAR_HIGHFILTERMODE,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = 15,
                          CameraModelIndex = -1,
                          ApplidSymbology = Symbology.CODABAR,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });
                // Laser index 19 is byte 2 bit 3 (0x08), and camera index 27 is byte 3 bit 3
                // (0x08).
                _barcodeOptIndex.Add(BarcodeOptions.LINEAR_UPCA_AS_EAN13,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = 19,
                          CameraModelIndex = 27,
                          ApplidSymbology = Symbology.CODABAR,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });
                // Laser-only, like every entry after it. Together they fill laser positions up to
                // 31, the last bit a four-byte mask can hold.
                _barcodeOptIndex.Add(BarcodeOptions.LINEAR_I2OF5_VERIFYCHECKDIGIT,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = 22,
                          CameraModelIndex = -1,
                          ApplidSymbology = Symbology.INTERLEAVED2OF5,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });
                _barcodeOptIndex.Add(BarcodeOptions.LINEAR_CODE39_VERIFYCHECKDIGIT,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = 23,
                          CameraModelIndex = -1,
                          ApplidSymbology = Symbology.CODE39,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });
                _barcodeOptIndex.Add(BarcodeOptions.LINEAR_I2OF5_RETURNCHECKDIGIT,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = 26,
                          CameraModelIndex = -1,
                          ApplidSymbology = Symbology.INTERLEAVED2OF5,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });
                _barcodeOptIndex.Add(BarcodeOptions.LINEAR_CODE39_RETURNCHECKDIGIT,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = 27,
                          CameraModelIndex = -1,
                          ApplidSymbology = Symbology.CODE39,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });
                _barcodeOptIndex.Add(BarcodeOptions.LINEAR_UPCE_RETURNCHECKDIGIT,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = 28,
                          CameraModelIndex = -1,
                          ApplidSymbology = Symbology.UPCE,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });
                _barcodeOptIndex.Add(BarcodeOptions.LINEAR_UPCA_RETURNCHECKDIGIT,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = 29,
                          CameraModelIndex = -1,
                          ApplidSymbology = Symbology.UPCA,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });
                _barcodeOptIndex.Add(BarcodeOptions.LINEAR_EAN8_RETURNCHECKDIGIT,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = 30,
                          CameraModelIndex = -1,
                          ApplidSymbology = Symbology.EAN8,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });
                // Laser bit 31 is the top bit of byte 3 (31 / 8 = 3, 31 % 8 = 7), value 0x80,
                // which the laser string prints first: "80000000".
                _barcodeOptIndex.Add(BarcodeOptions.LINEAR_EAN13_RETURNCHECKDIGIT,
                      new BarcodeOptionsIndexPosition()
                      {
                          LaserModelIndex = 31,
                          CameraModelIndex = -1,
                          ApplidSymbology = Symbology.EAN13,
                          SymbologyType = SymbologyType.SYMBOLOGY_1D
                      });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Turns on every entry, including those the current engine lacks. Those still appear in
        /// GetSelectedBarcodeOptions even though they never reach a mask.
        /// </summary>
        public void EnableDefault()
        {
            try
            {
                // A null table makes this a no-op instead of throwing; an empty table does nothing
                // either.
                if (_barcodeOptIndex != null)
                {
                    foreach (KeyValuePair<BarcodeOptions, BarcodeOptionsIndexPosition> item in _barcodeOptIndex)
                    {
                            item.Value.Status = true;                        
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Clears every flag. Initialize calls this first, so options absent from an incoming mask
        /// end up off rather than keeping an earlier setting.
        /// </summary>
        public void DisableAll()
        {
            try
            {
                if (_barcodeOptIndex != null)
                {
                    foreach (KeyValuePair<BarcodeOptions, BarcodeOptionsIndexPosition> item in _barcodeOptIndex)
                    {
                        item.Value.Status = false;
                    }
                }
            }
            catch { }
                 
        }

        /// <summary>
        /// An option not in the table is ignored without any log entry. Only exceptions, such as
        /// one from a null table, are written to the trace log.
        /// </summary>
        public void Enable(BarcodeOptions options)
        {
            try
            {
                BarcodeOptionsIndexPosition tempOpt = null;
                // TryGetValue guards the indexer on the next line, which would throw
                // KeyNotFoundException for an unknown option.
                if (_barcodeOptIndex.TryGetValue(options, out tempOpt))
                    _barcodeOptIndex[options].Status = true;
            }
            catch (Exception ex)
            {
                // Logs the date and time from one DateTime.Now value, the option name and the
                // stack trace, under event id 1.
                KDCLogger.Instance.TraceEvent(TraceEventType.Error, 1, "{0:d} {0:T} :Exception in enabling barcode option: {1} :{2} ", DateTime.Now, options.ToString(), ex.StackTrace);
            }
        }

        /// <summary>
        /// Mirrors Enable, except that the handler catches only InvalidOperationException. Any
        /// other exception, such as one from a null table, reaches the caller.
        /// </summary>
        public void Disable(BarcodeOptions options)
        {
            try
            {
                BarcodeOptionsIndexPosition tempOpt = null;
                if (_barcodeOptIndex.TryGetValue(options, out tempOpt))
                    _barcodeOptIndex[options].Status = false;
            }
            catch(InvalidOperationException ex)
            {
                KDCLogger.Instance.TraceEvent(TraceEventType.Error, 1, "{0:d} {0:T} :Exception in disabling barcode option: {1} :{2} ", DateTime.Now, options.ToString(), ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns false both for a disabled option and for one missing from the table, so the
        /// result alone cannot tell the two apart; GetAvailableBarcodeOptions shows which options
        /// exist.
        /// </summary>
        public bool isEnabled(BarcodeOptions options)
        {
            bool blnEnabled = false;
            try
            {
                BarcodeOptionsIndexPosition tempOpt = null;
                if (_barcodeOptIndex.TryGetValue(options, out tempOpt))
                    blnEnabled = _barcodeOptIndex[options].Status;
            }
            catch { }
            return blnEnabled;
        }

        /// <summary>
        /// Matches on the ApplidSymbology tag alone, not on engine support, so options with -1 for
        /// the current engine are still included. When no entry matches, the result is an empty
        /// list.
        /// </summary>
        public List<BarcodeOptions> GetBarcodeOptions(Symbology optionsForSymbology)
        {
            List<BarcodeOptions> lstBarcOpts = null;
            try
            {
                // A null or empty table returns null rather than an empty list, so callers must
                // check for null before iterating; the two methods below follow the same rule.
                if (_barcodeOptIndex != null && _barcodeOptIndex.Count > 0)
                {
                    lstBarcOpts = new List<BarcodeOptions>();
                    foreach (KeyValuePair<BarcodeOptions, BarcodeOptionsIndexPosition> item in _barcodeOptIndex)
                    {
                        if (item.Value.ApplidSymbology == optionsForSymbology)
                        {
                            lstBarcOpts.Add(item.Key);
                        }
                    }
                }
            }
            catch { }
            return lstBarcOpts;
        }

        /// <summary>
        /// Every key, whatever its flag or engine support.
        /// </summary>
        public List<BarcodeOptions> GetAvailableBarcodeOptions()
        {
            List<BarcodeOptions> lstBarcOpts = null;
            try
            {
                if (_barcodeOptIndex != null && _barcodeOptIndex.Count > 0)
                {
                    lstBarcOpts = new List<BarcodeOptions>();
                    foreach (KeyValuePair<BarcodeOptions, BarcodeOptionsIndexPosition> item in _barcodeOptIndex)
                    {
                        lstBarcOpts.Add(item.Key);
                    }
                }
            }
            catch { }
            return lstBarcOpts;
        }

        /// <summary>
        /// Keys whose flag is set, including options whose -1 index keeps them out of the mask.
        /// Returns an empty list when nothing is enabled.
        /// </summary>
        public List<BarcodeOptions> GetSelectedBarcodeOptions()
        {
            List<BarcodeOptions> lstBarcOpts = null;
            try
            {
                if (_barcodeOptIndex != null && _barcodeOptIndex.Count > 0)
                {
                    lstBarcOpts = new List<BarcodeOptions>();
                    foreach (KeyValuePair<BarcodeOptions, BarcodeOptionsIndexPosition> item in _barcodeOptIndex)
                    {
                        if (item.Value.Status)
                        {
                            lstBarcOpts.Add(item.Key);
                        }
                    }
                }
            }
            catch { }
            return lstBarcOpts;
        }

        /// <summary>
        /// Builds the mask from the flags: 8 bytes for CAMERA, read from CameraModelIndex, and 4
        /// bytes for every other engine type, read from LaserModelIndex. Index i sets bit i % 8 of
        /// byte i / 8, so within each group of four the lowest indices sit in the first byte.
        /// </summary>
        private byte[] GetCommandBytes(ScanEngineType engineType)
        {
            byte[] enableMask = null;
            try
            {
                if (engineType == ScanEngineType.CAMERA)
                {
                    // 64 bits; the highest camera index in the table is 62.
                    enableMask = new byte[8];
                    foreach (KeyValuePair<BarcodeOptions, BarcodeOptionsIndexPosition> item in _barcodeOptIndex)
                    {
                        // Disabled entries and entries with -1 for this engine add nothing, so the
                        // mask holds only options this engine has and the caller has turned on.
                        if (item.Value.Status)
                        {
                            if (item.Value.CameraModelIndex >= 0)
                            {
                                int k = item.Value.CameraModelIndex / 8;
                                int x = item.Value.CameraModelIndex % 8;

                                // Example: camera index 33 gives k = 4 and x = 1, so byte 4
                                // becomes 0x02. The OR keeps bits that other options have already
                                // set in the same byte.
                                enableMask[k] |= (byte)((byte)1 << x);
                            }
                        }
                    }
                }
                else
                {
                    // 32 bits, enough for laser indices 0 to 31. An index of 32 or more would
                    // throw at the array access, and the catch would return the mask filled up to
                    // that point.
                    enableMask = new byte[4];
                    foreach (KeyValuePair<BarcodeOptions, BarcodeOptionsIndexPosition> item in _barcodeOptIndex)
                    {
                        if (item.Value.Status)
                        {
                            if (item.Value.LaserModelIndex >= 0)
                            {
                                int k = item.Value.LaserModelIndex / 8;
                                int x = item.Value.LaserModelIndex % 8;

                                enableMask[k] |= (byte)((byte)1 << x);
                            }
                        }
                    }
                }
            }
            catch { }
            // If the table is null, the foreach throws after the array is allocated, so the caller
            // receives an all-zero mask of the correct length.
            return enableMask;
        }

        /// <summary>
        /// Renders the mask as uppercase hex. Each four-byte group is printed from its last byte to
        /// its first, so bit 0 of the group ends up in the rightmost hex digit.
        /// </summary>
        internal string GetCommandBytesString(ScanEngineType engineType)
        {
            string retVal = null;
            try
            {
                // The mask is rebuilt from the current flags on every call; nothing is cached
                // between calls.
                byte[] value = GetCommandBytes(engineType);
                // The layout is chosen by the array length rather than by engineType. An 8-byte array
                // is the camera layout, and anything else is formatted as 4 bytes. An array
                // shorter than 4 bytes makes ToString throw, and the method then returns null.
                if (value.Length == 8)
                {
                    // Camera layout: bytes 0 to 3 (indices 0 to 31) go before the '#', and bytes 4
                    // to 7 (indices 32 to 63) go after it. Example: with only index 33 set the
                    // bytes are {0,0,0,0,02,0,0,0}, and the text is "00000000#00000002".
                    retVal = (BitConverter.ToString(value, 3, 1).Replace("-", string.Empty))
                        + (BitConverter.ToString(value, 2, 1).Replace("-", string.Empty))
                        + (BitConverter.ToString(value, 1, 1).Replace("-", string.Empty))
                        + (BitConverter.ToString(value, 0, 1).Replace("-", string.Empty))
                        + "#"
                        + (BitConverter.ToString(value, 7, 1).Replace("-", string.Empty))
                        + (BitConverter.ToString(value, 6, 1).Replace("-", string.Empty))
                        + (BitConverter.ToString(value, 5, 1).Replace("-", string.Empty))
                        + (BitConverter.ToString(value, 4, 1).Replace("-", string.Empty));

                }
                else
                {
                    // Laser layout, using bytes 0 to 3 only. Example: laser index 9 alone sets
                    // byte 1 to 0x02, which prints as "00000200".
                    retVal = (BitConverter.ToString(value, 3, 1).Replace("-", string.Empty))
                    + (BitConverter.ToString(value, 2, 1).Replace("-", string.Empty))
                    + (BitConverter.ToString(value, 1, 1).Replace("-", string.Empty))
                    + (BitConverter.ToString(value, 0, 1).Replace("-", string.Empty));
                }

            }
            catch { }
            return retVal;
        }

        /// <summary>
        /// Within each four-byte group it reads bytes in the reverse order from GetCommandBytes.
        /// Index i below 32 comes from bit i % 8 of value[3 - i / 8], and index 32 to 63 from bit i
        /// % 8 of value[7 - (i - 32) / 8]. The flags are therefore restored when the hex text of
        /// GetCommandBytesString is parsed into bytes from left to right, not when the raw array
        /// from GetCommandBytes is passed back. As with the string form, the layout follows
        /// value.Length.
        /// </summary>
        internal void Initialize(byte[] value, ScanEngineType engineType)
        {
            // First disable all options
            DisableAll();
            // A null value, or one shorter than four bytes, throws while the bit string is being
            // built, before any flag is set, so every option stays disabled.
            try
            {
                // Enable as per the value
                if (value.Length == 8)
                {
                    // Convert.ToString(b, 2) drops leading zeros, so PadLeft restores eight digits
                    // before the reversal, and reversing makes character j of each block equal bit
                    // j. Example: value[3] = 0x02 gives "10", padded to "00000010" and reversed to
                    // "01000000", so bitString[1] is '1' and camera index 1 is enabled.
                    String bitString = _ReverseString(Convert.ToString(value[3], 2).PadLeft(8, '0'))
                    + _ReverseString(Convert.ToString(value[2], 2).PadLeft(8, '0'))
                    + _ReverseString(Convert.ToString(value[1], 2).PadLeft(8, '0'))
                    + _ReverseString(Convert.ToString(value[0], 2).PadLeft(8, '0'))
                    + _ReverseString(Convert.ToString(value[7], 2).PadLeft(8, '0'))
                    + _ReverseString(Convert.ToString(value[6], 2).PadLeft(8, '0'))
                    + _ReverseString(Convert.ToString(value[5], 2).PadLeft(8, '0'))
                    + _ReverseString(Convert.ToString(value[4], 2).PadLeft(8, '0'));

                    // This loop only sets flags and never clears them, since clearing was done
                    // beforehand. Entries with CameraModelIndex -1 are skipped, so laser-only
                    // options stay off after a camera value.
                    foreach (KeyValuePair<BarcodeOptions, BarcodeOptionsIndexPosition> item in _barcodeOptIndex)
                    {
                        if (item.Value.CameraModelIndex >= 0)
                            if (bitString[item.Value.CameraModelIndex] == '1')
                                item.Value.Status = true;
                    }
                }
                else
                {
                    // Any length other than 8 lands here and reads only value[0] to value[3];
                    // later bytes are ignored. Example: {0x80,0,0,0} puts the '1' at bitString[31]
                    // and enables LINEAR_EAN13_RETURNCHECKDIGIT, an option that GetCommandBytes
                    // emits as {0,0,0,0x80}.
                    String bitString = _ReverseString(Convert.ToString(value[3], 2).PadLeft(8, '0'))
                    + _ReverseString(Convert.ToString(value[2], 2).PadLeft(8, '0'))
                    + _ReverseString(Convert.ToString(value[1], 2).PadLeft(8, '0'))
                    + _ReverseString(Convert.ToString(value[0], 2).PadLeft(8, '0'));

                    foreach (KeyValuePair<BarcodeOptions, BarcodeOptionsIndexPosition> item in _barcodeOptIndex)
                    {
                        // bitString has 32 characters, so a laser index above 31 would throw and
                        // leave only the flags set before it.
                        if (item.Value.LaserModelIndex >= 0)
                            if (bitString[item.Value.LaserModelIndex] == '1')
                                item.Value.Status = true;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Reverses the characters so that a binary string written most significant bit first
        /// becomes least significant bit first. A null input throws inside the try, and the method
        /// returns null.
        /// </summary>
        private String _ReverseString(String s)
        {
            try
            {
                char[] charArray = s.ToCharArray();
                Array.Reverse(charArray);
                return new String(charArray);
            }
            catch { }
            return null;
        }
    }
}
