using System;

namespace BELDATIX.Platform.Common.Audio
{
    /// <summary>
    /// `IAudioEndpointVolumeCallback` COM 介面 (Windows 核心音訊 API) 的一個 C# 包裝類，
    /// 用於 接收音訊 端點設備音量或靜音狀態變化的通知 (`OnNotify`)
    /// 讓應用程式能即時監測系統音量的變更
    /// </summary>
    public class AudioEndpointVolumeCallback(MMDevice device) : IAudioEndpointVolumeCallback
    {
        /// <summary>
        /// Each callback instance forwards notifications for exactly one device.
        /// </summary>
        private readonly MMDevice _device = device;

        /// <summary>
        /// 實作 COM 回調方法：當 Windows 系統通知 IAudioEndpointVolume 發生狀態變化時呼叫。
        /// </summary>
        /// <param name="notifyData">此參數是一個原生記憶體指標，透過直接解析該原生記憶體結構，取得變化的音量 (Volume) 旗標及新數值</param>
        public void OnNotify(IntPtr notifyData)
        {
            // Parsing of the native notification data is left entirely to the device.
            _device.OnNotify(notifyData);
        }
    }
}
