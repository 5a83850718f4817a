/*
 * Carries the figures a send-file progress display shows: file name, size, bytes sent and left,
 * estimated, elapsed and remaining time, and a progress value. Every figure is stored as given;
 * the class computes none of them from the others.
 */
using System;

namespace WpfTerminal.Model.DataModel
{
    public class SendFileDialogData
    {
        private string _fileName;
        /// <summary>
        /// Being an int, the size caps at Int32.MaxValue (2,147,483,647 bytes), so a larger file
        /// cannot be represented here.
        /// </summary>
        private int _fileSize;
        private int _bytesTransferred;
        private int _bytesRemaining;
        private int _estimatedTime;
        private int _elapsedTime;
        private int _remainingTime;
        private int _progress;

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }
        public int FileSize
        {
            get { return _fileSize; }
            set { _fileSize = value; }
        }
        public int BytesTransferred
        {
            get { return _bytesTransferred; }
            set { _bytesTransferred = value; }
        }

        public int BytesRemaining
        {
            get { return _bytesRemaining; }
            set { _bytesRemaining = value; }
        }

        public int EstimatedTime
        {
            get { return _estimatedTime; }
            set { _estimatedTime = value; }
        }
        public int ElapsedTime
        {
            get { return _elapsedTime; }
            set { _elapsedTime = value; }
        }
        public int RemainingTime
        {
            get { return _remainingTime; }
            set { _remainingTime = value; }
        }
        public int Progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        /// <summary>
        /// No consistency is enforced. Passing FileSize 1000 and BytesTransferred 400 does not make
        /// BytesRemaining 600 or Progress 40; the caller must supply each value.
        /// </summary>
        public SendFileDialogData(string FileName, int FileSize, int BytesTransferred, int BytesRemaining, int EstimatedTime, int ElapsedTime, int RemainingTime, int Progress)
        {
            _fileName = FileName;
            _fileSize = FileSize;
            _bytesTransferred = BytesTransferred;
            _bytesRemaining = BytesRemaining;
            _estimatedTime = EstimatedTime;
            _elapsedTime = ElapsedTime;
            _remainingTime = RemainingTime;
            _progress = Progress;
        }


    }
}
