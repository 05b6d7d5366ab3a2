/*
 * Derives a transfer time and speeds from a chunk size and two integer timestamps. While EndTime
 * is zero, DownloadTime and every speed read as zero.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.Administration
{
    public class SpeedMeasurementVO
    {
        #region fields

        public uint ChunkSize;

        private int startTime;

        private int endTime;
        #endregion

        #region properties

        public int StartTime
        {
            get => this.startTime;
            set => this.startTime = value;
        }

        public int EndTime
        {
            get => this.endTime;
            set
            {
                this.endTime = value;
            }
        }

        public double DownloadTime
        {
            get
            {
                if (this.endTime == 0)
                {
                    return 0;
                }
                // The difference is divided by 1000 and cut to a whole number once it is above 1.
                // For example, start 1000 and end 3750 give 2.75, which becomes 2; end 1400 gives
                // 0.4, which is kept.
                var result = (this.EndTime - this.StartTime) / 1000.0;
                if (result > 1)
                {
                    result = (int)result;
                }

                return result;
            }
        }

        public double DownloadSpeedInKBps
        {
            get
            {
                if (this.DownloadTime == 0)
                {
                    return 0;
                }

                // With a ChunkSize of 2000000 and a DownloadTime of 2 this yields 1000;
                // DownloadSpeedInMBps then divides that by 1024.
                return this.ChunkSize / (1000.0 * this.DownloadTime);
            }
        }

        public double DownloadSpeedInMBps => this.DownloadSpeedInKBps / 1024.0;
        #endregion

        #region constructors

        public SpeedMeasurementVO()
        {
        }

        #endregion constructors
    }
}
