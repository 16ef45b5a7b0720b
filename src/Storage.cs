/*
 * Picks a storage device through the Guide selector, then saves or loads three small binary files
 * in one shared container: options, controller settings and progress. The selector methods are
 * polled: a first call starts the asynchronous selection, and a later call returns true once it
 * completes, filling deviceForAll or deviceForOne. The Do methods all use deviceForAll, so that
 * device must be chosen first. Each Do method pins its thread, blocks while the container opens,
 * and clears Game1.accessingStorage on every way out, failures included.
 */
using System;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using MyFirstLibrary;

namespace ScaryHouse
{
    public class Storage
    {
        public StorageDevice deviceForAll, deviceForOne;
        private IAsyncResult result;
        /// <summary>
        /// Shared by both selector methods and true from the start of a selection until the poll
        /// that ends it. Only one selection can be pending at a time, so keep polling the method
        /// that started it.
        /// </summary>
        private bool actionRequested = false;
        private static string containerName = "Game of Horror";

        public Storage()
        {

        }

        #region StorageDeviceAccessing
        /// <summary>
        /// Selects a device with no player index. Nothing starts while the Guide is showing, and
        /// the first call only starts the selector and returns false even if it finishes at once.
        /// </summary>
        public bool getStorageForAll()
        {
            if (!Guide.IsVisible && !actionRequested)
            {
                result = StorageDevice.BeginShowSelector(null, null);
                actionRequested = true;
            }
            else if (actionRequested)
            {
                if (result.IsCompleted)
                {
                    deviceForAll = StorageDevice.EndShowSelector(result);
                    actionRequested = false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike getStorageForAll, the completion check also runs on the first call; while the
        /// Guide is visible and no request is pending it returns false.
        /// </summary>
        public bool getStorageForOne()
        {
            if (!Guide.IsVisible && !actionRequested)
            {
                // Ties the selection to the first controlling player.
                result = StorageDevice.BeginShowSelector(
                    Game1.controllingPlayers.returnControllingPlayer[0], null, null);
                actionRequested = true;
            }

            if (actionRequested && result.IsCompleted)
            {
                deviceForOne = StorageDevice.EndShowSelector(result);
                actionRequested = false;
                return true;
            }
            return false;
        }
        #endregion

        #region OptionsSave:Load
        public void DoLoadGameOptions()
        {
            // Pins the calling thread to hardware thread 4 through the XNA Xbox API before the
            // blocking wait below.
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 4 });

            try
            {
                IAsyncResult result = deviceForAll.BeginOpenContainer(containerName, null, null);
                // Blocks until the container opens; any exception in this try block is swallowed
                // and only clears accessingStorage.
                result.AsyncWaitHandle.WaitOne();

                using StorageContainer container = deviceForAll.EndOpenContainer(result);
                result.AsyncWaitHandle.Close();

                string filename = "options.sav";
                // A missing file is not an error, and the current options are left as they are.
                if (!container.FileExists(filename))
                {
                    container.Dispose();
                    Game1.accessingStorage = false;

                    return;
                }

                using Stream stream = container.OpenFile(filename, FileMode.Open);
                BinaryReader br = new BinaryReader(stream);

                // Layout: music volume, effects volume and screen scale, one byte each, in the
                // order DoSaveGameOptions writes them. A file too short for a later read throws
                // after the earlier values were already applied.
                Game1.title.audioVisualOptions.setMusicVol = br.ReadByte();
                Game1.title.audioVisualOptions.setFxVol = br.ReadByte();
                ScreenSize.setBaseScreenSize(1280, 720, br.ReadByte());

                stream.Close();
                container.Dispose();
                Game1.accessingStorage = false;
            }
            catch (Exception) { Game1.accessingStorage = false; }
        }

        public void DoSaveGameOptions()
        {
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 4 });

            try
            {
                IAsyncResult result = deviceForAll.BeginOpenContainer(containerName, null, null);
                result.AsyncWaitHandle.WaitOne();

                using StorageContainer container = deviceForAll.EndOpenContainer(result);
                result.AsyncWaitHandle.Close();

                string filename = "options.sav";
                // The old file is deleted and recreated, so each save starts from an empty file.
                if (container.FileExists(filename))
                    container.DeleteFile(filename);

                using Stream stream = container.CreateFile(filename);
                BinaryWriter bw = new BinaryWriter(stream);

                // Must match the one-byte-per-value order that DoLoadGameOptions reads.
                bw.Write(Game1.title.audioVisualOptions.setMusicVol);
                bw.Write(Game1.title.audioVisualOptions.setFxVol);
                bw.Write(ScreenSize.getScreenScale);

                stream.Close();
                container.Dispose();
            }
            catch (Exception) { Game1.accessingStorage = false; }
            // Runs after the catch as well, so the flag is cleared whether or not the save worked.
            Game1.accessingStorage = false;
        }
        #endregion

        #region ControllerSettings: Load, Save
        public void DoLoadControllerSettings()
        {
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 4 });

            try
            {
                IAsyncResult result = deviceForAll.BeginOpenContainer(containerName, null, null);
                result.AsyncWaitHandle.WaitOne();

                using StorageContainer container = deviceForAll.EndOpenContainer(result);
                result.AsyncWaitHandle.Close();

                string filename = "controlSettings.sav";
                if (!container.FileExists(filename))
                {
                    container.Dispose();
                    Game1.accessingStorage = false;

                    return;
                }

                using Stream stream = container.OpenFile(filename, FileMode.Open);
                BinaryReader br = new BinaryReader(stream);

                // Layout: invertY as a boolean, then X and Y sensitivity bytes; the camera only
                // picks up the new sensitivities through the call that follows.
                Game1.invertY = br.ReadBoolean();
                Game1.xSensitivity = br.ReadByte();
                Game1.ySensitivity = br.ReadByte();
                Game1.gameplay.camera.updateControllerSensitivity();

                stream.Close();
                container.Dispose();
                Game1.accessingStorage = false;
            }
            catch (Exception) { Game1.accessingStorage = false; }
        }

        public void DoSaveControllerSettings()
        {
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 4 });

            try
            {
                IAsyncResult result = deviceForAll.BeginOpenContainer(containerName, null, null);
                result.AsyncWaitHandle.WaitOne();

                using StorageContainer container = deviceForAll.EndOpenContainer(result);
                result.AsyncWaitHandle.Close();

                string filename = "controlSettings.sav";
                if (container.FileExists(filename))
                    container.DeleteFile(filename);

                using Stream stream = container.CreateFile(filename);
                BinaryWriter bw = new BinaryWriter(stream);

                // Written in the order DoLoadControllerSettings reads it back.
                bw.Write(Game1.invertY);
                bw.Write(Game1.xSensitivity);
                bw.Write(Game1.ySensitivity);

                stream.Close();
                container.Dispose();
            }
            catch (Exception) { Game1.accessingStorage = false; }
            Game1.accessingStorage = false;
        }
        #endregion

        #region AdditionalContents
        public void DoLoadProgress()
        {
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 4 });

            try
            {
                IAsyncResult result = deviceForAll.BeginOpenContainer(containerName, null, null);
                result.AsyncWaitHandle.WaitOne();

                using StorageContainer container = deviceForAll.EndOpenContainer(result);
                result.AsyncWaitHandle.Close();

                string filename = "data.sav";
                if (!container.FileExists(filename))
                {
                    container.Dispose();
                    Game1.accessingStorage = false;

                    return;
                }

                using Stream stream = container.OpenFile(filename, FileMode.Open);
                BinaryReader br = new BinaryReader(stream);

                // The byte layout is set entirely by additionalContent's load and save, which must
                // read what the other writes.
                Game1.titleAnimation.additionalContent.load(br);

                stream.Close();
                container.Dispose();
                Game1.accessingStorage = false;
            }
            catch (Exception) { Game1.accessingStorage = false; }
        }

        public void DoSaveProgress()
        {
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 4 });

            try
            {
                IAsyncResult result = deviceForAll.BeginOpenContainer(containerName, null, null);
                result.AsyncWaitHandle.WaitOne();

                using StorageContainer container = deviceForAll.EndOpenContainer(result);
                result.AsyncWaitHandle.Close();

                string filename = "data.sav";
                if (container.FileExists(filename))
                    container.DeleteFile(filename);

                using Stream stream = container.CreateFile(filename);
                BinaryWriter bw = new BinaryWriter(stream);

                Game1.titleAnimation.additionalContent.save(bw);

                stream.Close();
                container.Dispose();
            }
            catch (Exception) { Game1.accessingStorage = false; }
            Game1.accessingStorage = false;
        }

        #endregion
    }
}
