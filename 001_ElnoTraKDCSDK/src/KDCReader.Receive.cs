/*
 * Turns the raw byte stream from a KDC reader connection into command acknowledgements,
 * stored-barcode replies and typed data events. There are two entry points. The synchronous drain
 * pulls chunks from KDCRxBuffer and interprets each byte inline. The asynchronous handler passes
 * each byte to HandleReceivedData. Both append to _rxBuffer at _rxBufferPtr and branch on
 * _deviceState, so their progress lives entirely in shared fields and a frame can span many calls.
 * Completed wedge frames go through CreateWedgeData, which classifies the payload and fills
 * _wedgedData, and then through OnDeviceDataReceived, which raises one event for them.
 * Stored-barcode replies collect in _rxStoredBarcode or _rxStoredBarcodeAt and are decoded by
 * ExtractBarcodeData or ExtractBarcodeDataInSyncMode, while GetCommandResponse polls the same
 * buffer while waiting for a reply.
 */
using System;
using System.Text;
using System.Threading;
using System.Collections.Generic;

namespace ElnoTra.KDC.SDK
{
    public partial class KDCReader : IKDCReader
    {
        /// <summary>
        /// Data receive method in Sync mode ( serial js or marshaling)
        /// </summary>
        private void ConnectionDataReceived()
        {
            // The whole drain runs inside a try whose catch discards any exception, so a frame
            // that throws (for example an index past a buffer end) ends this call's processing of
            // the remaining chunks instead of reaching the caller.
            try
            {
                // received holds the byte currently being interpreted; it is cleared to 0 after
                // each byte, together with that byte's slot in the chunk.
                byte received = 0;

                byte[] receivedData;
                // GetBuffer is called until it returns null, so one call keeps draining until
                // KDCRxBuffer has no chunk left.
                while ((receivedData = KDCRxBuffer.GetBuffer()) != null)
                {
                    for (int i = 0; i < receivedData.Length; i++)
                    {
                        received = receivedData[i];

                        // KPOS devices are handed byte by byte to HandleReceivedPOSData; the
                        // command and wedge parsing below applies only to other models.
                        if (_isKPOSDevice)
                        {
                            HandleReceivedPOSData(received);
                        }
                        else
                        {
                            // Checked before the store so the write at _rxBufferPtr stays inside
                            // _rxBuffer; when the buffer is full the partial frame is dropped and
                            // the incoming byte becomes the first byte of a fresh buffer, which
                            // the first-byte switch then interprets.
                            if (_rxBufferPtr >= _rxBuffer.Length)
                            {
                                ResetReceiveBuffer();
                            }
                            // Every byte is stored before it is interpreted, so each branch below
                            // finds it at _rxBuffer[_rxBufferPtr - 1], and _rxBufferPtr already
                            // counts it.
                            _rxBuffer[_rxBufferPtr++] = received;

                                #region DATA Assembly

                                // The first byte of a frame decides what the frame is: '@' (0x40)
                                // and '!' (0x21) are legacy acknowledgements, 0x04 marks an
                                // app-command reply, 0x03 and 0x05 start a wedge packet, 0x07 a
                                // UHF packet and 0xAA an NFC packet.
                                if (_rxBufferPtr == 1)
                                {
                                    switch (received) // check if the data is acknowledgment for command request.
                                    {
                                        case 0x40:
                                            {
                                                // An acknowledgement is not part of any data packet,
                                                // so a previous packet descriptor is discarded; the
                                                // byte itself stays in _rxBuffer and _rxBufferPtr is
                                                // not reset.
                                                _incomingData = null;
                                                _commandResponse = CommandResponse.ACK;
                                                break;
                                            }
                                        case 0x21:
                                            {
                                                _incomingData = null;
                                                _commandResponse = CommandResponse.NACK;
                                                break;
                                            }
                                        case 0x04:
                                            {
                                                _incomingData = null;
                                                // Only a device already in COMMAND_STATE moves to
                                                // APP_COMMAND_STATE, where the reply is ended by
                                                // repeated 0xFE bytes; in any other state the byte
                                                // is kept and the state does not change.
                                                if (_deviceState == States.COMMAND_STATE)
                                                {
                                                    ChangeDeviceState(States.APP_COMMAND_STATE);
                                                }
                                                break;
                                            }
                                        case 0x03:
                                        case 0x05:
                                            {
                                                // During a stored-barcode download 0x03 is the first
                                                // byte of that reply rather than a new wedge packet,
                                                // so the state is left alone and the
                                                // GET_STORED_BARCODE_AT or GET_STORED_BARCODE_ALL
                                                // branch handles the frame.
                                                if (_deviceState != States.GET_STORED_BARCODE_AT &&
                                                    _deviceState != States.GET_STORED_BARCODE_ALL)
                                                {

                                                    // These flags choose the parsing path later:
                                                    // IsNFCPacket selects the two-byte inner length
                                                    // layout in IdentifyWedgeDataType and
                                                    // CreateWedgeData, and IsUHFPacket routes the frame
                                                    // to the UHF parser.
                                                    _incomingData = new IncomingData();
                                                    _incomingData.IsPacket = true;
                                                    _incomingData.IsNFCPacket = false;
                                                    _incomingData.IsUHFPacket = false;
                                                
                                                    ChangeDeviceState(States.WEDGE_STATE);
                                                }
                                                break;
                                            }
                                        case 0x07: // RFID
                                            {
                                                if (_deviceState != States.GET_STORED_BARCODE_AT &&
                                                    _deviceState != States.GET_STORED_BARCODE_ALL)
                                                {
                                                    // UHF frames are tagged so CreateWedgeData takes the
                                                    // payload size from the outer length, and the
                                                    // checksum test is skipped for frames that start
                                                    // with 0x07.
                                                    _incomingData = new IncomingData();
                                                    _incomingData.IsPacket = true;
                                                    _incomingData.IsNFCPacket = false;
                                                    _incomingData.IsUHFPacket = true;
                                                    
                                                    ChangeDeviceState(States.WEDGE_STATE);
                                                }
                                                break;
                                            }
                                        // Unlike 0x03 and 0x07, an NFC start byte switches to
                                        // WEDGE_STATE even during a stored-barcode download, which
                                        // takes the device out of that download state.
                                        case 0xAA: // NFC
                                            {
                                                _incomingData = new IncomingData();
                                                _incomingData.IsPacket = true;
                                                _incomingData.IsNFCPacket = true;
                                                _incomingData.IsUHFPacket = false;
                                                
                                                ChangeDeviceState(States.WEDGE_STATE);
                                                break;
                                            }
                                        default:
                                            {
                                                // An unrecognised first byte is dropped, except in
                                                // COMMAND_STATE and the two stored-barcode states,
                                                // whose replies can begin with other bytes, such as
                                                // the high byte of the three-byte length read in
                                                // single-barcode mode.
                                                if (_deviceState != States.COMMAND_STATE &&
                                                    _deviceState != States.GET_STORED_BARCODE_AT &&
                                                    _deviceState != States.GET_STORED_BARCODE_ALL)
                                                {
                                                    _rxBufferPtr = 0;
                                                    _incomingData = null;
                                                }
                                                
                                                break;
                                            }
                                    }
                                }
                                else
                                {
                                    // From the second byte on, the current state decides how the
                                    // byte is used; that state may have been set by the first-byte
                                    // switch one byte earlier.
                                    switch (_deviceState)
                                    {
                                        case States.COMMAND_STATE:
                                            #region _deviceState == States.COMMAND_STATE
                                            {
                                                // Legacy commands, first character of the response will be '@' or '!'. 
                                                // '@' is for success & '!' in case of failure.
                                                if (received == 0x40)
                                                {
                                                    // Any later '@' or '!' seen in COMMAND_STATE
                                                    // overwrites _commandResponse, so the last such byte
                                                    // received decides the result.
                                                    _commandResponse = CommandResponse.ACK;
                                                }
                                                else if (received == 0x21)
                                                {
                                                    _commandResponse = CommandResponse.NACK;
                                                }
                                                break;
                                            }
                                            #endregion
                                        case States.APP_COMMAND_STATE:
                                            #region _deviceState == States.APP_COMMAND_STATE
                                            {
                                                // app commands (0xFE 0xFE 0xFE) 
                                                if (_rxBufferPtr > 2 && _rxBuffer[_rxBufferPtr - 1] == 0xFE && _rxBuffer[_rxBufferPtr - 2] == 0xFE)
                                                {
                                                    _commandResponse = CommandResponse.ACK;
                                                }
                                                break;
                                            }
                                            #endregion

                                        case States.WEDGE_STATE:
                                            #region _deviceState == States.WEDGE_STATE

                                            {
                                                // A packet descriptor exists only if the first byte
                                                // was a packet start; without one, the frame is not
                                                // a packet and is dropped in the else branch.
                                                if (_incomingData != null && _incomingData.IsPacket)
                                                {
                                                    // packet data
                                                    if (_rxBufferPtr == 4)
                                                    {
                                                        // get the 3-byte big-endian packet length
                                                        _incomingData.TotalPacketLength = ((_rxBuffer[1] << 16)
                                                                                           + (_rxBuffer[2] << 8) +
                                                                                           (_rxBuffer[3]));
                                                    }
                                                    else if (_rxBufferPtr > 4)
                                                    {
                                                        // TotalPacketLength counts the bytes after the start
                                                        // byte, so a frame is complete once
                                                        // TotalPacketLength + 2 bytes are stored: the start
                                                        // byte, the counted bytes and one trailing byte.
                                                        // Example: length bytes 00 00 0A give 10, and the
                                                        // frame ends on the 12th byte. A length of zero
                                                        // sends the fifth byte to the else branch, which
                                                        // drops the frame.
                                                        if (_incomingData.TotalPacketLength > 0)
                                                        {
                                                            if (_rxBufferPtr >= (_incomingData.TotalPacketLength + 2))
                                                            {
                                                                // sumOfBytes stays 0 for frames that start with
                                                                // 0x07, because the summing loop is skipped for
                                                                // them, so every complete UHF frame passes the test
                                                                // below.
                                                                ulong sumOfBytes = 0;

                                                                // In KTSync mode the whole frame, start byte
                                                                // included, is copied to KTSyncData before the
                                                                // checksum test, so it is published even when the
                                                                // sum fails.
                                                                if (KTSyncMode)
                                                                {
                                                                    KTSyncData = new byte[_rxBufferPtr];
                                                                    for (int m = 0; m < _rxBufferPtr; m++)
                                                                        KTSyncData[m] = _rxBuffer[m];
                                                                }

                                                                // Bytes 1 through TotalPacketLength, including the
                                                                // three length bytes, are summed; the frame is valid
                                                                // when the sum is 0 modulo 256. Example: with length
                                                                // 00 00 05, the bytes 00 00 05 10 EB sum to 0x100
                                                                // and pass.
                                                                if (_rxBuffer[0] != 0x07)
                                                                {
                                                                    for (int j = 1;
                                                                         j <= _incomingData.TotalPacketLength;
                                                                         j++)
                                                                    {
                                                                        sumOfBytes = sumOfBytes + (ulong) _rxBuffer[j];
                                                                    }

                                                                    // Masking keeps the low 8 bits, which is the
                                                                    // modulo-256 sum the validity test needs; the ulong
                                                                    // accumulator cannot overflow for any length a
                                                                    // three-byte field can express.
                                                                    sumOfBytes = sumOfBytes & 0xFF;


                                                                }

                                                                // A frame that fails the sum is dropped without an
                                                                // event, but the pointer and the state are still
                                                                // reset below.
                                                                if (sumOfBytes == 0)
                                                                {
                                                                    /* we received a valid packet */
                                                                    // on successful packet reception, set data as event handler
                                                                    CreateWedgeData();
                                                                    // CreateWedgeData leaves _wedgedData null when the
                                                                    // declared inner lengths do not fit _rxBuffer;
                                                                    // OnDeviceDataReceived then returns without raising
                                                                    // anything.
                                                                    OnDeviceDataReceived(_wedgedData);

                                                                }

                                                                // After the reset the next byte is treated as a
                                                                // first byte again; ChangeDeviceState turns this
                                                                // move into COMMAND_STATE while a legacy command is
                                                                // in progress.
                                                                _rxBufferPtr = 0;
                                                                ChangeDeviceState(States.IDLE_STATE);

                                                            }
                                                            else
                                                            {
                                                                /* Keep accepting data while the packet length is not complete */
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // wedge data length is being received, but data length received is invalid, reset receive buffer.
                                                            _rxBufferPtr = 0;
                                                            ChangeDeviceState(States.IDLE_STATE);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // non-packet data in wedge state, reset receive buffer.
                                                    _rxBufferPtr = 0;
                                                    // Reached when WEDGE_STATE holds no packet
                                                    // descriptor; the byte is discarded together with
                                                    // everything stored before it.
                                                    ChangeDeviceState(States.IDLE_STATE);
                                                }
                                                break;
                                            }

                                            #endregion
                                        case States.IDLE_STATE:
                                            #region _deviceState == States.IDLE_STATE


                                            {
                                                // In IDLE_STATE, bytes that got past the first-byte
                                                // switch accumulate until a line feed (0x0A). The
                                                // whole buffer, line feed included, then becomes one
                                                // non-packet KDCData. Example: 41 42 0A yields
                                                // dataLength 3 and the text "AB" followed by a
                                                // newline.
                                                if (received == 0x0A)
                                                {
                                                    // we received enter key(0x0A as last character). so assumed it as complete data.
                                                    _wedgedData = new KDCData
                                                     {
                                                         isValid = true,
                                                         isPacket = false,
                                                         dataLength = _rxBufferPtr
                                                     };
                                                    _wedgedData.rawData = new byte[_wedgedData.dataLength];
                                                    Buffer.BlockCopy(_rxBuffer, 0, _wedgedData.rawData, 0, _wedgedData.dataLength);
                                                    _wedgedData.data = Encoding.UTF8.GetString(_wedgedData.rawData, 0, _wedgedData.dataLength);
                                                    // Non-packet data carries no device timestamp, so
                                                    // the host clock at reception is used.
                                                    _wedgedData.timeStamp = DateTime.Now;
                                                    // raise event for KDC data arrived via Wedge Method.
                                                    OnDeviceDataReceived(_wedgedData);

                                                    // Only the pointer is reset; the state stays
                                                    // IDLE_STATE, so the next byte is again handled as a
                                                    // first byte.
                                                    _rxBufferPtr = 0;
                                                }

                                                break;
                                            }

                                            #endregion
                                        case States.GET_STORED_BARCODE_AT:
                                            #region _deviceState == States.GET_STORED_BARCODE_AT

                                            {
                                                // A stored-barcode-at reply must begin with 0x03;
                                                // otherwise the pointer is reset on each byte, so
                                                // the following byte is tried as a new first byte.
                                                if (_rxBuffer[0] != 0x03)
                                                {
                                                    // reset receive buffer(invalid packet)
                                                    _rxBufferPtr = 0;
                                                    _rxStoredBarcodeAtLength = 0;
                                                }
                                                else
                                                {
                                                    if (_rxBufferPtr == 4)
                                                    {
                                                        // At the fourth byte the big-endian length is read
                                                        // and 2 is added. This gives the total number of
                                                        // bytes to collect, counting the start byte and the
                                                        // byte after the counted ones. Example: 03 00 00 0E
                                                        // expects 16 bytes.
                                                        _rxStoredBarcodeAtLength = (_rxBuffer[1] << 16)
                                                                                   + (_rxBuffer[2] << 8) + (_rxBuffer[3]);

                                                        _rxStoredBarcodeAtLength += 2; // received length + ack + checksum

                                                        // A reply longer than _rxStoredBarcodeAt is dropped,
                                                        // which keeps every later write into that array in
                                                        // range.
                                                        if (_rxStoredBarcodeAtLength > _rxStoredBarcodeAt.Length)
                                                        {
                                                            // reset receive buffer(invalid packet)
                                                            _rxBufferPtr = 0;
                                                            _rxStoredBarcodeAtLength = 0;
                                                        }
                                                        else
                                                        {
                                                            // The four header bytes already in _rxBuffer are
                                                            // copied first, so _rxStoredBarcodeAt holds the
                                                            // frame from its 0x03 start byte, the layout
                                                            // ExtractBarcodeDataInSyncMode expects.
                                                            _rxStoredBarcodeAtPtr = 4;
                                                            Buffer.BlockCopy(_rxBuffer, 0, _rxStoredBarcodeAt, 0,
                                                                             _rxStoredBarcodeAtPtr);
                                                        }
                                                    }
                                                    else if (_rxBufferPtr > 4 && _rxStoredBarcodeAtPtr < _rxStoredBarcodeAt.Length)
                                                    {
                                                        // Each later byte is taken from the last stored
                                                        // position of _rxBuffer and appended to the frame
                                                        // copy; the bound on _rxStoredBarcodeAtPtr stops
                                                        // appends once the array is full.
                                                        _rxStoredBarcodeAt[_rxStoredBarcodeAtPtr] =
                                                            _rxBuffer[_rxBufferPtr - 1];
                                                        _rxStoredBarcodeAtPtr++;
                                                        // When the expected count is reached, the device
                                                        // leaves the download state and the collected frame
                                                        // stays in _rxStoredBarcodeAt for
                                                        // ExtractBarcodeDataInSyncMode.
                                                        if (_rxStoredBarcodeAtLength == _rxStoredBarcodeAtPtr)
                                                        {
                                                            if (KTSyncMode)
                                                            {
                                                                KTSyncData = new byte[_rxBufferPtr];
                                                                for (int m = 0; m < _rxBufferPtr; m++)
                                                                    KTSyncData[m] = _rxBuffer[m];
                                                            }

                                                            ChangeDeviceState(States.IDLE_STATE);
                                                        }
                                                    }
                                                }
                                                break;
                                            }

                                            #endregion
                                        case States.GET_STORED_BARCODE_ALL:
                                            #region _deviceState == States.GET_STORED_BARCODE_ALL

                                            {
                                                // isInventorySync selects the export framing, which
                                                // carries a barcode count and a second length field;
                                                // otherwise the reply is one block whose length
                                                // prefix sits at byte 0.
                                                if (isInventorySync){
                                                if (_rxBufferPtr == 6)
                                                {
                                                    // Bytes 3 and 4 hold a 16-bit big-endian barcode
                                                    // count; a count of 0 means nothing is stored, so
                                                    // the download ends at once and no buffer is
                                                    // allocated.
                                                    int totalBarcodes = (_rxBuffer[3] << 8) | _rxBuffer[4];

                                                    if (totalBarcodes == 0) // No barcodes in export mode
                                                    {// reset receive buffer(invalid packet)
                                                        _rxBufferPtr = 0;
                                                        _rxStoredBarcode = null;
                                                        _rxStoredBarcodePtr = 0;
                                                        _rxStoredBarcodeAtPtr = 0;

                                                        ChangeDeviceState(States.IDLE_STATE);
                                                    }

                                                }
                                                else if (_rxBufferPtr == 9)
                                                {
                                                    // If export mode, then total barcode data length comes after 2nd ACK
                                                    int dataLength = (_rxBuffer[6] << 16)
                                                                     + (_rxBuffer[7] << 8) + (_rxBuffer[8]);

                                                    // The second length, at bytes 6 to 8, must be at
                                                    // least 3 and, with 5 added, must fit _rxBuffer;
                                                    // otherwise the download is abandoned and the state
                                                    // returns to idle.
                                                    if (dataLength < 3 || dataLength + 5 > _rxBuffer.Length)
                                                    {
                                                        // reset receive buffer(invalid packet)
                                                        _rxBufferPtr = 0;
                                                        _rxStoredBarcode = null;
                                                        _rxStoredBarcodePtr = 0;
                                                        _rxStoredBarcodeAtPtr = 0;

                                                        ChangeDeviceState(States.IDLE_STATE);
                                                    }
                                                    else
                                                    {
                                                        // start receiving from beginning
                                                        _rxStoredBarcode = new byte[dataLength + 5];
                                                        // _rxStoredBarcode is sized dataLength + 5 and
                                                        // seeded with the 8 bytes at _rxBuffer[1..8], so
                                                        // byte 0 of the reply is not kept. Example: a length
                                                        // of 0x000020 gives a 37-byte array, which fills
                                                        // when _rxBufferPtr reaches 38.
                                                        _rxStoredBarcodePtr = 8;
                                                        Buffer.BlockCopy(_rxBuffer, 1, _rxStoredBarcode, 0, _rxStoredBarcodePtr);
                                                    }
                                                }
                                                else if (_rxStoredBarcode != null && _rxBufferPtr > 8)
                                                {
                                                    // Each later byte is copied from the last stored
                                                    // position of _rxBuffer into the next free slot, so
                                                    // in this mode _rxStoredBarcodePtr stays one behind
                                                    // _rxBufferPtr.
                                                    _rxStoredBarcode[_rxStoredBarcodePtr] = _rxBuffer[_rxBufferPtr - 1];
                                                    _rxStoredBarcodePtr++;

                                                    if (_rxStoredBarcode.Length == _rxStoredBarcodePtr)
                                                    {
                                                        if (KTSyncMode)
                                                        {
                                                            // KTSyncData receives the reply without its first
                                                            // byte, the same offset used to seed
                                                            // _rxStoredBarcode.
                                                            KTSyncData = new byte[_rxBufferPtr - 1];
                                                            for (int m = 0; m < _rxBufferPtr - 1; m++)
                                                                KTSyncData[m] = _rxBuffer[m + 1];
                                                        }

                                                        ChangeDeviceState(States.IDLE_STATE);

                                                        _rxBufferPtr = 0;

                                                        // With _isStoredBarcodeAsync set, the records are
                                                        // decoded at once and the buffer is released;
                                                        // otherwise _rxStoredBarcode and _rxStoredBarcodePtr
                                                        // are kept for a later ExtractBarcodeData call.
                                                        if (this._isStoredBarcodeAsync)
                                                        {
                                                            ExtractBarcodeData();

                                                            _rxStoredBarcode = null;
                                                            _rxStoredBarcodePtr = 0;
                                                        }
                                                    }
                                                }
                                                }
                                                else {
                                                    // if single barcode mode
                                                    if (_rxBufferPtr == 3)
                                                    {
                                                        // In single-barcode mode the first three bytes are
                                                        // the big-endian length of the whole reply, those
                                                        // three bytes included, so the reply is complete
                                                        // when _rxBufferPtr equals that length. Example: 00
                                                        // 00 40 means 64 bytes in total.
                                                        int dataLength = (_rxBuffer[0] << 16)
                                                                         + (_rxBuffer[1] << 8) + (_rxBuffer[2]);

                                                        // Lengths under 3 or larger than _rxBuffer are
                                                        // rejected. This keeps the writes into
                                                        // _rxStoredBarcode in range and ensures the whole
                                                        // reply fits in _rxBuffer before ResetReceiveBuffer
                                                        // would run.
                                                        if (dataLength < 3 || dataLength > _rxBuffer.Length)
                                                        {
                                                            // reset receive buffer(invalid packet)
                                                            _rxBufferPtr = 0;
                                                            _rxStoredBarcode = null;
                                                            _rxStoredBarcodePtr = 0;
                                                            _rxStoredBarcodeAtPtr = 0;

                                                            ChangeDeviceState(States.IDLE_STATE);
                                                        }
                                                        else
                                                        {
                                                            // start receiving from beginning
                                                            _rxStoredBarcode = new byte[dataLength];
                                                            // The three length bytes are copied first, so
                                                            // _rxStoredBarcode begins with the same length field
                                                            // that ExtractBarcodeData compares against the
                                                            // stored byte count.
                                                            _rxStoredBarcodePtr = 3;
                                                            Buffer.BlockCopy(_rxBuffer, 0, _rxStoredBarcode, 0, _rxStoredBarcodePtr);
                                                        }
                                                    }
                                                    else if (_rxStoredBarcode != null && _rxBufferPtr > 3)
                                                    {
                                                        // Here _rxStoredBarcodePtr and _rxBufferPtr move
                                                        // together, so the array fills on the same byte that
                                                        // completes the reply.
                                                        _rxStoredBarcode[_rxStoredBarcodePtr] = _rxBuffer[_rxBufferPtr - 1];
                                                        _rxStoredBarcodePtr++;

                                                        if (_rxStoredBarcode.Length == _rxStoredBarcodePtr)
                                                        {


                                                            if (KTSyncMode)
                                                            {
                                                                // KTSyncData receives the complete reply, including
                                                                // the three length bytes.
                                                                KTSyncData = new byte[_rxBufferPtr];
                                                                for (int m = 0; m < _rxBufferPtr; m++)
                                                                    KTSyncData[m] = _rxBuffer[m];
                                                            }

                                                            ChangeDeviceState(States.IDLE_STATE);

                                                            _rxBufferPtr = 0;

                                                            if (this._isStoredBarcodeAsync)
                                                            {
                                                                ExtractBarcodeData();

                                                                _rxStoredBarcode = null;
                                                                _rxStoredBarcodePtr = 0;
                                                            }
                                                        }
                                                    }
                                                }
                                                break;
                                            }

                                            #endregion
                                        // States with no branch here, such as COMMAND_SUCCESSFUL
                                        // and COMMAND_FAILED set by the asynchronous handler,
                                        // discard the byte along with any partial stored-barcode
                                        // data.
                                        default:
                                            _rxBufferPtr = 0;
                                            _rxStoredBarcode = null;
                                            _rxStoredBarcodePtr = 0;
                                            _rxStoredBarcodeAtPtr = 0;
                                            break;
                                    }
                                }

                                #endregion

                            }
                            received = 0;
                            receivedData[i] = 0;

                    }
                    
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Data receive method in Async mode.
        /// (Data Receive method for OTG & WiFi)
        /// </summary>
        private void ConnectionDataReceived(object sender, DataReceivedEventArgs args)
        {
            // Missing or empty data is ignored before any byte reaches the parser.
            if (args == null) return;
            if (args.Data == null) return;
            if (args.Data.Length < 1) return;
            
            int length = args.Data.Length;
            byte[] buff = new byte[length];

            // The bytes are copied into buff before parsing, so the loop iterates an array
            // separate from args.Data.
            Buffer.BlockCopy(args.Data, 0, buff, 0, length);

            // Bytes are fed one at a time in arrival order; all parsing progress is kept in
            // fields, so a frame split across several events continues where the previous event
            // stopped.
            foreach (byte b in buff)
            {
                if (_isKPOSDevice)
                    HandleReceivedPOSData(b);
                else
                    HandleReceivedData(b);
            }

            // we are done with the event, so data processing is over. mark it as completed.
            _portConnection.DataProcessCompleted = true;

        }
        
        /// <summary>
        /// when connection is changed, pass on the event to KDCReader user.
        /// </summary>
        /// <param name="status"></param>
        private void PortConnection_ConnectionChanged(int status)
        {
            // Reading the event into a local once means the null check and the call use the same
            // delegate, even if a handler is removed in between on another thread.
            KDCConnectionChanged temp = ConnectionChanged;
            if (temp != null)
            {
                temp(status);
            }
        }
        
        /// <summary>
        /// Handle received data byte-by-byte through this method and take actions appropriately to raise the events in KDCReader.
        /// </summary>
        /// <param name="b">received data byte</param>
        private void HandleReceivedData(byte b)
        {
        
            // The same full-buffer guard as in the synchronous drain: the partial frame is dropped
            // and this byte starts a fresh buffer.
            if (_rxBufferPtr >= _rxBuffer.Length)
            {
                ResetReceiveBuffer();
            }
            _rxBuffer[_rxBufferPtr++] = b;
                // Unlike the synchronous drain there is no separate first-byte switch. IDLE_STATE
                // decides how a frame starts, and a legacy reply ends in COMMAND_SUCCESSFUL or
                // COMMAND_FAILED instead of setting _commandResponse.
                switch (_deviceState)
                {
                    #region COMMAND STATE

                    case States.COMMAND_STATE:
                        {
                            // Only '@' and '!' change the state; any other byte stays in the
                            // buffer while the device waits for the reply.
                            switch (b)
                            {
                                case 0x40:
                                    {
                                        ChangeDeviceState(States.COMMAND_SUCCESSFUL);
                                        break;
                                    }
                                case 0x21:
                                    {
                                        ChangeDeviceState(States.COMMAND_FAILED);
                                        break;
                                    }
                            }
                            break;
                        }
                    #endregion

                    #region IDLE STATE
                    case States.IDLE_STATE:
                        {
                            // In idle only the packet start bytes 0x03, 0xAA and 0x07 open a
                            // frame; 0x05 is not a start byte on this path. Any other byte is
                            // dropped and clears partial stored-barcode data.
                            switch (b)
                            {
                                case 0x03:
                                    {
                                        ChangeDeviceState(States.WEDGE_STATE);

                                        _incomingData = new IncomingData();
                                        _incomingData.IsPacket = true;
                                        _incomingData.IsNFCPacket = false;
                                        _incomingData.IsUHFPacket = false;
                                        break;
                                    }
                                case 0xAA: // NFC 
                                    {
                                        ChangeDeviceState(States.WEDGE_STATE);

                                        _incomingData = new IncomingData();
                                        _incomingData.IsPacket = true;
                                        _incomingData.IsNFCPacket = true;
                                        _incomingData.IsUHFPacket = false;
                                        break;
                                    }
                                case 0x07: // RFID
                                    {
                                        ChangeDeviceState(States.WEDGE_STATE);

                                        _incomingData = new IncomingData();
                                        _incomingData.IsPacket = true;
                                        _incomingData.IsNFCPacket = false;
                                        _incomingData.IsUHFPacket = true;
                                        break;
                                    }
                                default:
                                    {
                                        _rxBufferPtr = 0;
                                        _rxStoredBarcode = null;
                                        _rxStoredBarcodePtr = 0;
                                        _rxStoredBarcodeAtPtr = 0;
                                        break;
                                    }
                            }
                            break;
                        }
                    #endregion

                    #region WEDGE STATE
                    case States.WEDGE_STATE:
                        {
                            if (_incomingData != null && _incomingData.IsPacket)
                            {
                                // packet data
                                if (_rxBufferPtr == 4)
                                {
                                    // get the 3-byte big-endian packet length
                                    _incomingData.TotalPacketLength =
                                    (_rxBuffer[1] << 16) + (_rxBuffer[2] << 8) + (_rxBuffer[3]);
                                }
                                // The payload is decoded when TotalPacketLength + 1 bytes are
                                // stored, one byte before the frame is complete, and the event is
                                // raised when the final byte arrives. Example: with length 10,
                                // CreateWedgeData runs on the 11th byte and the event on the 12th.
                                if (_incomingData.TotalPacketLength > 0
                                    && _rxBufferPtr == (_incomingData.TotalPacketLength + 1))
                                {
                                    CreateWedgeData();
                                }
                                if (_incomingData.TotalPacketLength > 0)
                                {
                                    if (_rxBufferPtr >= (_incomingData.TotalPacketLength + 2))
                                    {
                                        // raise event for KDC data arrived via Wedge Method.
                                        OnDeviceDataReceived(_wedgedData);

                                        ChangeDeviceState(States.IDLE_STATE);

                                        _rxBufferPtr = 0;
                                    }
                                }
                            }
                            else
                            {
                                // handle non-packet data
                                if (b == 0x0A)
                                {
                                    // we received enter key(0x0A as last character). so assumed it as complete data.
                                    _wedgedData = new KDCData
                                    {
                                        isValid = true,
                                        isPacket = false,
                                        dataLength = _rxBufferPtr
                                    };
                                    // A line-feed-terminated frame is built as in the synchronous
                                    // IDLE branch: every stored byte, 0x0A included, becomes the
                                    // data, decoded as UTF-8 and stamped with the host clock.
                                    _wedgedData.rawData = new byte[_wedgedData.dataLength];
                                    Buffer.BlockCopy(_rxBuffer, 0, _wedgedData.rawData, 0, _wedgedData.dataLength);
                                    _wedgedData.data = Encoding.UTF8.GetString(_wedgedData.rawData, 0, _wedgedData.dataLength);

                                    _wedgedData.timeStamp = System.DateTime.Now;
                                    // raise event for KDC data arrived via Wedge Method.
                                    OnDeviceDataReceived(_wedgedData);

                                    ChangeDeviceState(States.IDLE_STATE);

                                    _rxBufferPtr = 0;
                                }
                            }
                            break;
                        }
                    #endregion

                    #region GET STORED BARCODE AT
                    case States.GET_STORED_BARCODE_AT:
                        {
                            // Same framing as the synchronous GET_STORED_BARCODE_AT branch: start
                            // byte 0x03, a three-byte length, and length + 2 bytes in total.
                            if (_rxBuffer[0] != 0x03)
                            {
                                // reset receive buffer(invalid packet)
                                _rxBufferPtr = 0;
                                _rxStoredBarcodeAtLength = 0;
                            }
                            else
                            {
                                if (_rxBufferPtr == 4)
                                {
                                    _rxStoredBarcodeAtLength = ((_rxBuffer[1] << 16)
                                   + (_rxBuffer[2] << 8) + (_rxBuffer[3]));

                                    _rxStoredBarcodeAtLength += 2; // received length + ack + checksum

                                    if (_rxStoredBarcodeAtLength > _rxStoredBarcodeAt.Length)
                                    {
                                        // reset receive buffer(invalid packet)
                                        _rxBufferPtr = 0;
                                        _rxStoredBarcodeAtLength = 0;
                                    }
                                    else
                                    {
                                        _rxStoredBarcodeAtPtr = 4;
                                        Buffer.BlockCopy(_rxBuffer, 0, _rxStoredBarcodeAt, 0, _rxStoredBarcodeAtPtr);
                                    }
                                }
                                else if (_rxBufferPtr > 4 && _rxStoredBarcodeAtPtr < _rxStoredBarcodeAt.Length)
                                {
                                    _rxStoredBarcodeAt[_rxStoredBarcodeAtPtr] = _rxBuffer[_rxBufferPtr - 1];
                                    _rxStoredBarcodeAtPtr++;
                                    if (_rxStoredBarcodeAtLength == _rxStoredBarcodeAtPtr)
                                    {
                                        // Completion only changes the state here; the frame stays
                                        // in _rxStoredBarcodeAt, and nothing is copied to
                                        // KTSyncData on this path.
                                        ChangeDeviceState(States.IDLE_STATE);
                                    }
                                }
                            }
                            break;
                        }
                    #endregion

                    #region GET STORED BARCODE ALL
                    case States.GET_STORED_BARCODE_ALL:
                        {
                            // This path always uses the single-barcode framing, with a three-byte
                            // total length at byte 0; the isInventorySync export framing is read
                            // only by the synchronous drain.
                            if (_rxBufferPtr == 3)
                            {
                                int dataLength = (_rxBuffer[0] << 16)
                                                 + (_rxBuffer[1] << 8) + (_rxBuffer[2]);
                                
                                if (dataLength < 3 || dataLength > _rxBuffer.Length)
                                {
                                    // reset receive buffer(invalid packet)
                                    _rxBufferPtr = 0;
                                    _rxStoredBarcode = null;
                                    _rxStoredBarcodePtr = 0;
                                    _rxStoredBarcodeAtPtr = 0;

                                    ChangeDeviceState(States.IDLE_STATE);
                                }
                                else
                                {
                                    // start receiving from beginning
                                    _rxStoredBarcode = new byte[dataLength];
                                    _rxStoredBarcodePtr = 3;
                                    Buffer.BlockCopy(_rxBuffer, 0, _rxStoredBarcode, 0, _rxStoredBarcodePtr);
                                }
                            }
                            else if (_rxStoredBarcode != null && _rxBufferPtr > 3)
                            {
                                _rxStoredBarcode[_rxStoredBarcodePtr] = _rxBuffer[_rxBufferPtr - 1];
                                _rxStoredBarcodePtr++;

                                // Same completion rule as the synchronous single-barcode branch:
                                // the reply ends on the byte that fills _rxStoredBarcode.
                                if (_rxStoredBarcode.Length == _rxStoredBarcodePtr)
                                {
                                    ChangeDeviceState(States.IDLE_STATE);

                                    _rxBufferPtr = 0;

                                    if (this._isStoredBarcodeAsync)
                                    {
                                        ExtractBarcodeData();

                                        _rxStoredBarcode = null;
                                        _rxStoredBarcodePtr = 0;
                                    }
                                }
                            }
                            break;
                        }
                    #endregion

                    // The remaining states drop partial stored-barcode data but leave _rxBufferPtr
                    // as it is, so their bytes keep accumulating in _rxBuffer until another branch
                    // or ResetReceiveBuffer clears it.
                    default:
                        _rxStoredBarcode = null;
                        _rxStoredBarcodePtr = 0;
                        _rxStoredBarcodeAtPtr = 0;
                        break;
                }
            
        }

        /* Identify the type of Wedge Data taken packet*/
        private void IdentifyWedgeDataType()
        {
            // A new KDCData is created for every packet, so no field from the previous packet
            // carries over; CreateWedgeData then fills the rest of this same object.
            _wedgedData = new KDCData();

            if (_incomingData.IsUHFPacket)
            {
                _wedgedData.dataType = WedgeDataType.UHF;
                _wedgedData.nfcTag = NFCTagType.RFID;
            }
            else
            {
                byte dataType;
                // The type byte is the first byte after the inner length field. It is at index 6
                // when that field is two bytes (2D models, newer KDC models, NFC packets) and at
                // index 5 when it is one byte.
                if (IsModel2D() || _deviceStateInfo.IsNewKDC() || _incomingData.IsNFCPacket)
                    dataType = _rxBuffer[6];
                else
                    dataType = _rxBuffer[5];

                // determine data type.

                if (_wedgedData.IsBarcodeData(this.IsModel2D(), dataType))
                {
                    // The symbology table depends on the model: 2D models use the camera map and
                    // others the laser map, both indexed directly by the raw type byte.
                    _wedgedData.dataType = WedgeDataType.BARCODE;
                    if (IsModel2D())
                        _wedgedData.barcodeSymbology = SymbologyMappingForDowloadedData._cameraSymbologyMap[dataType];
                    else
                        _wedgedData.barcodeSymbology = SymbologyMappingForDowloadedData._laserSymbologyMap[dataType];
                }
                else if (_wedgedData.IsNFCData(dataType))
                {
                    _wedgedData.dataType = WedgeDataType.NFC;
                    // NFC tag types are numbered from 0x70, so the type byte minus 0x70 indexes
                    // _nfcTypeMap; for example 0x72 selects entry 2.
                    _wedgedData.nfcTag =NFCTagTypeMapping._nfcTypeMap[dataType - 0x70];
                }
                else if (_wedgedData.IsMSRNonEncrypted(dataType))
                {
                    _wedgedData.dataType = WedgeDataType.MSR;
                }
                else if (_wedgedData.IsMSREncrypted(dataType))
                {
                    _wedgedData.dataType = WedgeDataType.MSR;
                    _wedgedData.isEncrypted = true;
                }
                else if (_wedgedData.IsGPSData(this.IsModel2D(), dataType))
                {
                    _wedgedData.dataType = WedgeDataType.GPS;
                }
                else if (_wedgedData.IsKeyEvent(dataType))
                {
                    _wedgedData.dataType = WedgeDataType.KEY_EVENT;
                }
                else
                {
                    // The checks run in order and the first match wins; a byte that matches none
                    // becomes UNKNOWN, which CreateWedgeData still treats like a barcode when it
                    // sets the symbology.
                    _wedgedData.dataType = WedgeDataType.UNKNOWN;
                }
            }
        }

        /*
         * Create wedge data from the accumulated buffer
         * Extract data, id (a) barcode character encoding (b) barcode symbology and assign the data for the event arg. 
         * Log the details to KDC Log file , provided it is set ot by user..
         */
        private void CreateWedgeData()
        {
            // Determine the data type ( barcode? RFID? GPS?)
            IdentifyWedgeDataType();

            // barcode / misc data

            // create relative positions from start of the buffer ( RFID has more preamble characters than barcode and NFC).
            int hdrPos = 4;  // data & header/status byte length
            // dataStPos is the payload's start index in _rxBuffer; rawDataPos and rfidDataLength
            // get real values only for UHF packets.
            int dataStPos = 0;
            int rawDataPos = -1;
            int rfidDataLength = -1;

            if (_wedgedData.dataType == WedgeDataType.UHF)
            {
                // For UHF, the outer length minus 3 is the payload size, and the payload starts at
                // index 4, right after the start byte and the three length bytes. Example: length
                // 20 gives 17 bytes at indices 4 to 20.
                rfidDataLength = _incomingData.TotalPacketLength - 3;
            }
            else if (_deviceStateInfo.ScanEngine == ScanEngineType.CAMERA || _deviceStateInfo.IsNewKDC() || _incomingData.IsNFCPacket)
            {
                // The two-byte inner length at indices 4 and 5 counts itself, the symbology byte,
                // the payload and the 4-byte timestamp; the payload starts at 7. Example: 0x0010
                // leaves 16 - 7 = 9 payload bytes at indices 7 to 15 and the timestamp at 16 to
                // 19. This branch uses ScanEngine == CAMERA where IdentifyWedgeDataType uses
                // IsModel2D, and both must agree for the type byte and payload to line up.
                _wedgedData.dataAndHeaderLength = (_rxBuffer[hdrPos] << 8) + (_rxBuffer[hdrPos + 1]);
                dataStPos = 7;  // packet header ID + length byte(2 bytes) + STX + (CHARACTER ENCODING OR NDEF MESSAGE BYTES)

                // length bytes + symbology + timestamp
                _wedgedData.dataLength = _wedgedData.dataAndHeaderLength - 2 - 1 - 4;

                // If DOT or Neo Used, App Mode Data Contains 2 Extra \xFF\xFF Bytes Before The Symbology Byte. Accounting for That Here
                if (hdrPos + _wedgedData.dataAndHeaderLength - 2 < _rxBuffer.Length &&
                    _rxBuffer[hdrPos + _wedgedData.dataAndHeaderLength - 2] == 0xFF)
                {
                    // The index is checked against _rxBuffer.Length first, so an inner length too
                    // large for the buffer skips this test instead of throwing.
                    _wedgedData.dataLength -= 2;
                }

                // hdrPos is moved past the length field so it points at the symbology byte: index
                // 6 in this layout and 5 in the one-byte layout.
                hdrPos += 2;
            }
            else
            {
                // The one-byte inner length at index 4 counts the symbology byte, the payload and
                // the timestamp but not itself; the payload starts at 6. Example: 0x0C leaves 12 -
                // 5 = 7 payload bytes at indices 6 to 12 and the timestamp at 13 to 16.
                _wedgedData.dataAndHeaderLength = (_rxBuffer[hdrPos]);
                dataStPos = 6;  // packet header ID + length byte(1 byte) + STX 

                // symbology + timestamp
                _wedgedData.dataLength = _wedgedData.dataAndHeaderLength - 1 - 4;

                // If DOT or Neo Used, App Mode Data Contains 2 Extra \xFF\xFF Bytes Before The Symbology Byte. Accounting for That Here
                if (hdrPos + _wedgedData.dataAndHeaderLength - 1 < _rxBuffer.Length &&
                    _rxBuffer[hdrPos + _wedgedData.dataAndHeaderLength - 1] == 0xFF)
                {
                    _wedgedData.dataLength -= 2;
                }
                hdrPos += 1;
            }

            if (_wedgedData.dataType == WedgeDataType.UHF)
            {
                rawDataPos = 4;
                _wedgedData.dataLength = rfidDataLength;

                // A negative size or a payload running past _rxBuffer leaves _wedgedData null and
                // skips MakeRecord, so no event is raised for this packet.
                if (_wedgedData.dataLength < 0 || rawDataPos + _wedgedData.dataLength > _rxBuffer.Length)
                {
                    _wedgedData = null;
                    return;
                }

                _wedgedData.rawData = new byte[_wedgedData.dataLength];
                Buffer.BlockCopy(_rxBuffer, rawDataPos, _wedgedData.rawData, 0, _wedgedData.dataLength);

                // For UHF packets only rawData is filled before ParseUHFData; no text or timestamp
                // is decoded in this method.
                ParseUHFData();
            }
            else
            {
                if (_wedgedData.dataType == WedgeDataType.BARCODE || _wedgedData.dataType == WedgeDataType.UNKNOWN)
                {
                    // FindSymbology overwrites any symbology set in IdentifyWedgeDataType, using
                    // the byte at hdrPos masked for the scan engine in use.
                    _wedgedData.barcodeSymbology = FindSymbology(_rxBuffer[hdrPos]);
                }

                // The + 4 reserves room for the timestamp, so when this test passes, both the
                // payload copy and the timestamp copy below stay inside _rxBuffer.
                if (_wedgedData.dataLength < 0 || dataStPos + _wedgedData.dataLength + 4 > _rxBuffer.Length)
                {
                    _wedgedData = null;
                    return;
                }

                _wedgedData.rawData = new byte[_wedgedData.dataLength];
                Buffer.BlockCopy(_rxBuffer, dataStPos, _wedgedData.rawData, 0, _wedgedData.dataLength);
                // The payload is decoded as UTF-8 for data, while rawData keeps the exact bytes
                // for binary content.
                _wedgedData.data = Encoding.UTF8.GetString(_wedgedData.rawData, 0, _wedgedData.dataLength);

                int nextPos = dataStPos + _wedgedData.dataLength;
                byte[] timestampByte = new byte[4];
                Buffer.BlockCopy(_rxBuffer, nextPos, timestampByte, 0, 4);
                // The device timestamp is the 4 bytes directly after the payload.
                _wedgedData.timeStamp = KDCConverter.FourBytesToDateTime(timestampByte);

                // All four parsers are called for every non-UHF packet, regardless of dataType,
                // after data, rawData and timeStamp have been set.
                ParseNFCData();
                ParseMSRData();
                ParseGPSData();
                ParseKeyEvent();
            }

            // log the details
            MakeRecord();
        }

        /// <summary>
        /// Waits for a reply without consuming it: _rxBuffer and _rxBufferPtr are only read here,
        /// and the receive handlers must advance them while this method sleeps.
        /// </summary>
        private bool GetCommandResponse(KDCCommand cmd)
        {
            int i = 0;
            bool isDownloadCommand = IsDownloadCommand(cmd);

            // At most 10 checks with 10 ms sleeps between them, so a missing reply is reported as
            // false after about 100 ms.
            while (i++ < 10)
            {
                if (_rxBufferPtr > 0)
                {
                    // A reply counts as present when the most recently stored byte is '@' or '!';
                    // the result is true for success and failure alike.
                    if (_rxBuffer[_rxBufferPtr - 1] == 0x40 || _rxBuffer[_rxBufferPtr - 1] == 0x21)
                    {
                        return true;
                    }
                    // A download reply starts with a three-byte total length and may end without
                    // '@' or '!', so it counts as complete when exactly that many bytes are
                    // stored. Example: 00 00 40 returns true once _rxBufferPtr is 64.
                    if (isDownloadCommand)
                    {
                        // download commands might not respond with ACK /NACK 
                        int extractedBarcodeDataLen = (_rxBuffer[0] << 16) + (_rxBuffer[1] << 8) + (_rxBuffer[2]);
                        if (_rxBufferPtr == extractedBarcodeDataLen) return true;
                    }
                }
                Thread.Sleep(10); // 10 ms
            }
            return false;
        }

        private bool IsDownloadCommand(KDCCommand cmd)
        {
            // Only a command string of exactly "P" counts as a download; String.Equals compares
            // ordinally and is case-sensitive.
            if (String.Equals(cmd.Command, "P")) return true;
            return false;
        }

        /// <summary>
        /// Changes the device state. useful for manipulating state machine of the SDK.
        /// </summary>
        /// <param name="newState"></param>
        private void ChangeDeviceState(States newState)
        {
            // Setting the current state again does nothing, so the legacy redirect below applies
            // only to a real transition.
            if (newState != _deviceState)
            {
                // While a legacy command is in progress, a wedge frame that ends goes to
                // COMMAND_STATE instead of IDLE_STATE, so the following bytes are again read as
                // the command's reply; every other transition is applied unchanged.
                if (_isLegacyCommandBeingProcessed && _deviceState == States.WEDGE_STATE &&
                    newState == States.IDLE_STATE)
                {
                    newState = States.COMMAND_STATE;
                }
                _deviceState = newState;
            }
        }

        /// <summary>
        /// Drops a partially received packet when the receive buffer is full.
        /// </summary>
        private void ResetReceiveBuffer()
        {
            // All receive buffers and pointers are cleared, including partial stored-barcode data,
            // because the stored-reply branches index _rxBuffer by _rxBufferPtr and cannot
            // continue once it restarts from 0.
            _rxBufferPtr = 0;
            _incomingData = null;
            _rxStoredBarcode = null;
            _rxStoredBarcodePtr = 0;
            _rxStoredBarcodeAtPtr = 0;
            // Only frame-collecting states fall back to idle; command states are kept, so a
            // pending command can still receive its reply.
            if (_deviceState == States.WEDGE_STATE ||
                _deviceState == States.GET_STORED_BARCODE_AT ||
                _deviceState == States.GET_STORED_BARCODE_ALL)
            {
                ChangeDeviceState(States.IDLE_STATE);
            }
        }


        /// <summary>
        /// Raises DeviceDataReceived with the first length bytes of buffer decoded as UTF-8 and no
        /// KDCData attached.
        /// </summary>
        private void OnDeviceDataReceived(byte[] buffer, int length)
        {
            KDCDataReceived temp = DeviceDataReceived;
            if (temp != null)
            {
                var data = Encoding.UTF8.GetString(buffer, 0, length);
                temp(this, new KDCDataReceivedEventArgs() { Data = data });
            }
        }

        
        private void OnDeviceDataReceived(KDCData wedgedData)
        {
            var isAnyEventRaised = false;
            // A null packet, as left by a rejected CreateWedgeData, raises nothing.
            if (wedgedData == null) return;

            // Each data type has its own event. If that event has no subscriber, or the type has
            // no case here, as with GPS and UNKNOWN, the generic DeviceDataReceived is raised
            // instead, so a packet reaches at most one event.
            switch (wedgedData.dataType)
            {
                case WedgeDataType.BARCODE:
                    {
                        KDCBarcodeDataReceived temp = BarcodeDataReceived;
                        if (temp != null)
                        {
                            temp(this, new KDCBarcodeDataReceivedEventArgs()
                            {
                                kdcData = wedgedData,
                                Data = wedgedData.data,
                                WedgeTimeStamp = wedgedData.timeStamp,
                                DataType = WedgeDataType.BARCODE,
                                BarcodeSymbology = wedgedData.barcodeSymbology
                            });
                            isAnyEventRaised = true;
                        }
                        break;
                    }
                case WedgeDataType.NFC:
                    KDCNFCDataReceived nfct = NFCDataReceived;
                    if (nfct != null)
                    {
                        nfct(this, new KDCNFCDataReceivedEventArgs()
                        {
                            kdcData = wedgedData,
                            Data = wedgedData.data,
                            WedgeTimeStamp = wedgedData.timeStamp,
                            DataType = WedgeDataType.NFC,
                            nfcTag = wedgedData.nfcTag,
                            nfcUID = wedgedData.nfcUID,
                            nfcUIDReversed = wedgedData.nfcUIDReversed,
                            nfcNDEFMessage = wedgedData.nfcNDEFMessage
                        });
                        isAnyEventRaised = true;
                    }
                    break;
                case WedgeDataType.MSR:
                    KDCMSRDataReceived msrt = MSRDataReceived;
                    if (msrt != null)
                    {
                        msrt(this, new KDCMSRDataReceivedEventArgs()
                        {
                            kdcData = wedgedData,
                            Data = wedgedData.data,
                            WedgeTimeStamp = wedgedData.timeStamp,
                            DataType = WedgeDataType.MSR,
                            Track1Data = wedgedData.track1Data,
                            Track2Data = wedgedData.track2Data,
                            Track3Data = wedgedData.track3Data
                        });
                        isAnyEventRaised = true;
                    }
                    break;
                case WedgeDataType.UHF:
                    KDCRFIDDataReceived uhft = RFIDDataReceived;
                    if (uhft != null)
                    {
                        // The UHF fields are read from the _wedgedData field rather than the
                        // wedgedData parameter; both receive paths pass _wedgedData itself, so
                        // there they refer to the same object.
                        uhft(this, new KDCRFIDDataReceivedEventArgs()
                        {
                            kdcData = wedgedData,
                            Data = wedgedData.data,
                            WedgeTimeStamp = wedgedData.timeStamp,
                            DataType = wedgedData.dataType,
                            uhfDataType = this._wedgedData.uhfDataType,
                            uhfFrequencyList = this._wedgedData.uhfFrequencyList,
                            uhfRssiList = this._wedgedData.uhfRssiList,
                            uhfList = this._wedgedData.uhfList
                        });
                        isAnyEventRaised = true;
                    }
                    break;
                case WedgeDataType.KEY_EVENT:
                    KDCKeyEventReceived keyEvent = KeyEventReceived;
                    if (keyEvent != null)
                    {
                        // keyEventData repeats the packet text, read from the _wedgedData field.
                        keyEvent(this, new KDCKeyEventReceivedEventArgs()
                        {
                            kdcData = wedgedData,
                            Data = wedgedData.data,
                            WedgeTimeStamp = wedgedData.timeStamp,
                            DataType = wedgedData.dataType,
                            keyEventData = this._wedgedData.data
                        });
                        isAnyEventRaised = true;
                    }
                    break;
            }
            if (!isAnyEventRaised)
            {
                KDCDataReceived temp = DeviceDataReceived;
                if (temp != null)
                {
                    temp(this, new KDCDataReceivedEventArgs()
                    {
                        kdcData = wedgedData,
                        Data = wedgedData.data,
                        WedgeTimeStamp = wedgedData.timeStamp,
                        DataType = wedgedData.dataType
                    });
                    isAnyEventRaised = true;
                }
            }
        }


        /* Extract the data from the Get stored barcode ALL one shot barcode only. For the same
         * structure of the buffer, it works with other two softwares :
         * ACK,export barcode completed command, then new packet with 4 byte length, STX followed by complete barcode details, then check sum and NACk. 
         */

        /// <summary>
        /// 1. Extract the data from the Get stored barcode ALL (ONE SHOT MODE: Note that in Export mode, code 
        /// will need to be different as packet structure is different. Write new function for that)
        /// </summary>
        /// <returns>List of KDC Barcode Data objects.</returns>
        private List<KDCBarcodeData> ExtractBarcodeData()
        {
            // Returns null when there is nothing complete to decode. Otherwise it returns a list,
            // which can hold fewer records than were sent, because an exception stops the loop but
            // keeps the records already added.
            List<KDCBarcodeData> extractedData = null;

            try
            {
                if (_rxStoredBarcode == null) return null;
                // These early returns skip the reset at the end of the method, so _rxStoredBarcode
                // is left as it was.
                if (_rxStoredBarcodePtr < 9) return null;

                // Only the filled part is copied, so the length test below compares against the
                // number of bytes actually received.
                byte[] tStore = new byte[_rxStoredBarcodePtr];
                Buffer.BlockCopy(_rxStoredBarcode, 0, tStore, 0, _rxStoredBarcodePtr);

                // The leading three-byte length must equal the number of stored bytes exactly; a
                // truncated or overlong reply yields null. Example: 00 00 40 requires 64 stored
                // bytes.
                int length = (tStore[0] << 16) + (tStore[1] << 8) + (tStore[2]);

                if (tStore.Length != length) return null;

                extractedData = new List<KDCBarcodeData>();

                /* Actual barcode data packet ends:   3 byte length + ( 2 ack + 2 byte header + 0xFFFF (AppData) + sum of 
                 * barcode data bytes + (1 byte symbology, 4 byte timestamp) + header(2 byte)checksum ) + (2 bytes NACK) 
                 */
                int pos = 3;
                // Each pass decodes one record: length field, symbology byte, payload, 4-byte
                // timestamp and, in application mode, two 0xFF bytes. At the start of a pass, pos
                // points at that record's length field.
                while (pos < tStore.Length)
                {
                    bool isBarcodeSymbologyFound = false;
                    
                    KDCBarcodeData extractedBarcode = new KDCBarcodeData();

                    int dataOUTHdrLen = 0;
                    int tDataLen = 0;
                    // Camera engines and newer KDC models use a two-byte record length that counts
                    // itself, which is why tDataLen starts at -2.
                    if (_deviceStateInfo.ScanEngine == ScanEngineType.CAMERA || this._deviceStateInfo.IsNewKDC())
                    {
                        // 2 byte dataout length
                         dataOUTHdrLen = (tStore[pos] << 8) + (tStore[pos + 1]);
                         // Example: a record length of 0x0010 gives tDataLen = -2 + 16 - 5 = 9
                         // payload bytes, or 7 in application mode.
                         tDataLen = -2; // compensate for the 2 length bytes.

                        // Application mode is recognised by 0xFF near the end of the counted
                        // bytes, and its two 0xFF bytes are taken off the payload size.
                        if (tStore[pos + dataOUTHdrLen - 2] == 0xFF) 
                        {
                            extractedBarcode.DataMode = KDCDataMode.Application;
                            tDataLen -= 2;
                        }
                        
                        pos += 2; 
                        

                    }
                    else // 1 byte data out length 
                    {
                        // Other models use a one-byte length that does not count itself. Example:
                        // 0x0C gives 12 - 5 = 7 payload bytes, or 5 in application mode.
                        dataOUTHdrLen = (tStore[pos]);
                        // remove last 0xFF if the mode is app mode (DOT/neo/drs)
                        if (tStore[pos + dataOUTHdrLen - 1] == 0xFF)
                        {
                            extractedBarcode.DataMode = KDCDataMode.Application;
                            tDataLen -= 2;
                        }

                        pos += 1; 

                    }


                    // A symbology byte of 0xFF marks a record without a symbology; the record is
                    // still parsed to move pos forward, but it is not added to the result.
                    if (tStore[pos] != 0xFF/*Symbology ID*/)
                    {
                        extractedBarcode.BarcodeSymbology = FindSymbology(tStore[pos]);
                        isBarcodeSymbologyFound = true;
                    }
                    pos++;


                    // The payload size is the record length minus the symbology byte and the
                    // timestamp, plus the adjustments made above for the length field and
                    // application mode.
                    tDataLen += (dataOUTHdrLen - 1 /*Symbology ID*/ - 4 /*Time-stamp*/);

                    //START_ pos is always Data start pos

                    // start reading barcode characters( binary: unknown)
                    extractedBarcode.DataInBytes = new byte[tDataLen];

                    // A negative tDataLen, or a record running past tStore, throws here, and the
                    // catch turns that into an early end of decoding.
                    Buffer.BlockCopy(tStore, pos, extractedBarcode.DataInBytes, 0, tDataLen);
                    extractedBarcode.Data = Encoding.UTF8.GetString(extractedBarcode.DataInBytes, 0,
                                                                    tDataLen); // convert to string.

                    pos += tDataLen;

                    // extract timestamp and compute.
                    byte[] timestampByte = new byte[4];
                    Buffer.BlockCopy(tStore, pos, timestampByte, 0, 4);
                    extractedBarcode.TimeStamp = KDCConverter.FourBytesToDateTime(timestampByte);

                    // skip time stamp bytes
                    pos += 4;

                    // Skipping the trailing bytes leaves pos on the next record's length field.
                    if (extractedBarcode.DataMode == KDCDataMode.Application) pos += 2; // skip 0xFF 0xFF

                    if (isBarcodeSymbologyFound)
                    {
                        extractedData.Add(extractedBarcode);
                    }

                }
            }
            catch (Exception)
            {
            }

            // important reset the buffer. otherwise consucutive call will be meesss up with wrong data.
            _rxStoredBarcode = null;
            // The buffer is cleared after both success and a caught exception, so each downloaded
            // reply is decoded at most once.
            _rxStoredBarcodePtr = 0;
            return extractedData;
        }

        /// <summary>
        /// Extract data in KTSync mode
        /// </summary>
        /// <returns>KDCBarcodeData</returns>
        private KDCBarcodeData ExtractBarcodeDataInSyncMode()
        {
            try
            {
                // Frames shorter than 12 bytes are rejected before any field is read.
                if (_rxStoredBarcodeAtPtr < 12)
                {
                    return null;
                }

                byte[] extractedBarcodeData = new byte[_rxStoredBarcodeAtPtr];

                int pos = 0;
                // The frame collected by GET_STORED_BARCODE_AT is copied in full, starting from
                // its 0x03 start byte.
                Buffer.BlockCopy(_rxStoredBarcodeAt, pos, extractedBarcodeData, 0, _rxStoredBarcodeAtPtr);

                // The declared length from bytes 1 to 3 only has to fit within the frame; unlike
                // ExtractBarcodeData, it does not need to match exactly.
                int extractedBarcodeDataLen = (extractedBarcodeData[1] << 16) + (extractedBarcodeData[2] << 8) +
                                              (extractedBarcodeData[3]);

                // first byte should be 0x03, last byte should be 0x40 ( header & ACK)
                if (extractedBarcodeData[0] != 0x03 ||
                    extractedBarcodeData[extractedBarcodeData.Length - 1] != 0x40 ||
                    extractedBarcodeDataLen > extractedBarcodeData.Length)
                {
                    return null;
                }

                // The byte accumulator wraps modulo 256. Bytes 1 to Length - 2, which is
                // everything except the start byte and the final ACK, must sum to 0. Example: 00
                // 00 05 FB sums to 0x100 and passes.
                byte sum = 0x00;
                for (int i = 1; i < extractedBarcodeData.Length - 1; i++)
                    sum += extractedBarcodeData[i];

                if (sum != 0x00)
                {
                    return null;
                }

                // start receiving from beginning
                pos = 4; // data buffer start

                KDCBarcodeData extractedBarcodeObject = new KDCBarcodeData();

                // DataPacket : ( STX + data length + Data bytes + Code Identifier )

                // Packet Size is either 1 or 2 bytes, Check source from KDCReader.Legacycommand()

                int dataInHeaderSize = 0;
                int dataLength = 0;
                // The two-byte layout is chosen with IsSamePacketFormat here, where
                // CreateWedgeData and ExtractBarcodeData use IsNewKDC.
                if (_deviceStateInfo.ScanEngine == ScanEngineType.CAMERA || this._deviceStateInfo.IsSamePacketFormat())
                {
                    // The record length is at indices 4 and 5, and the payload size removes the
                    // length bytes, the symbology byte and the timestamp, as in CreateWedgeData.
                    // Example: 0x0010 gives 9 payload bytes starting at index 7.
                    dataInHeaderSize = (extractedBarcodeData[pos] << 8) + (extractedBarcodeData[pos + 1]);
                    dataLength = dataInHeaderSize - 2 - 1 - 4;

                    // If DOT or Neo Used, App Mode Data Contains 2 Extra \xFF\xFF Bytes Before The Symbology Byte. Accounting for That Here
                    if (extractedBarcodeData[pos + dataInHeaderSize - 2] == 0xFF)
                    {
                        extractedBarcodeObject.DataMode = KDCDataMode.Application;
                        dataLength -= 2;
                    }

                    pos += 2;
                }
                else
                {
                    // One-byte length at index 4, with the symbology at 5 and the payload from 6.
                    // Example: 0x0C gives 7 payload bytes.
                    dataInHeaderSize = (extractedBarcodeData[pos]);
                    dataLength = dataInHeaderSize - 1 - 4;

                    // If DOT or Neo Used, App Mode Data Contains 2 Extra \xFF\xFF Bytes Before The Symbology Byte. Accounting for That Here
                    if (extractedBarcodeData[pos + dataInHeaderSize - 1] == 0xFF)
                    {
                        extractedBarcodeObject.DataMode = KDCDataMode.Application;
                        dataLength -= 2;
                    }

                    pos += 1;
                }

                // The symbology byte is used even when it is 0xFF, unlike ExtractBarcodeData,
                // which drops such records.
                extractedBarcodeObject.BarcodeSymbology = FindSymbology(extractedBarcodeData[pos]); // Code Identifier

                int barcodeDataPos = pos + 1;


                // extract data length (total length - Packet length bytes - symbology) Packet length bytes = 2 bytes

                extractedBarcodeObject.DataInBytes = new byte[dataLength];
                Buffer.BlockCopy(extractedBarcodeData, barcodeDataPos, extractedBarcodeObject.DataInBytes, 0,
                                 dataLength);
                extractedBarcodeObject.Data = Encoding.UTF8.GetString(extractedBarcodeObject.DataInBytes, 0,
                                                                      dataLength);

                //
                //  Create barcode the extracted data.
                //
                int timeStampPos = barcodeDataPos + dataLength;
                // extract timestamp and compute.
                byte[] timestampByte = new byte[4];
                // The timestamp follows the payload directly; a length that runs past the frame
                // throws here, and the method returns null.
                Buffer.BlockCopy(extractedBarcodeData, timeStampPos, timestampByte, 0, 4);
                extractedBarcodeObject.TimeStamp = KDCConverter.FourBytesToDateTime(timestampByte);

                // Extraction complete
                return extractedBarcodeObject;
            }
            catch (Exception)
            {
                // for now we ignore the exceptions.
            }
            // Reached only after a caught exception; every validation failure returns null
            // earlier.
            return null;
        }

        /// <summary>
        /// Computes checksum
        /// </summary>
        /// <param name="buffer">byte array to compute data from.</param>
        /// <param name="stPosition">starting position</param>
        /// <param name="length">length of the bytes to be used for computation.</param>
        /// <returns>the checksum</returns>
        private byte ComputeCheckSum(byte[] buffer, int stPosition, int length)
        {
            // Bytes are added into a byte, so the result is the sum modulo 256. Example: 0x80 and
            // 0x90 give 0x10. A length of 0 returns 0.
            byte checksum = 0x00;
            for (int i = 0, j = stPosition; i < length; i++, j++)
                checksum += buffer[j];
            return checksum;
        }

        /*
         * Finds the symbology for the extracted data.
         */
        private Symbology FindSymbology(byte symbologyByte)
        {
            KDCSymbology symbology = new KDCSymbology();

            byte symByte = 0x00;
            // Laser engines use the low 5 bits of the symbology byte and all other engines the low
            // 6, so higher bits are ignored. Example: 0x65 becomes 0x05 on a laser engine and 0x25
            // otherwise.
            if (_deviceStateInfo.ScanEngine == ScanEngineType.LASER)
            {
                symByte = (byte)(symbologyByte & 0x1F);
            }
            else
            {
                symByte = (byte)(symbologyByte & 0x3F);
            }

            // The masked byte and the engine type are passed together to the symbology mapping.
            return SymbologyMappingForDowloadedData.GetSymbology(symByte, _deviceStateInfo.ScanEngine);

        }
    
    }
}
