/*
 * Loads every game sound once into SoundEffectInstance pools and exposes static calls that play,
 * stop or tune them. Most pools are arrays walked round-robin by a private index: a play call
 * checks the instance at the current index, and if it is free advances to the next one, gives it a
 * small random pitch from Game1.random and plays it, so repeats vary. loadContent must run before
 * any other member, because every array and instance is null until then. The index fields are
 * state shared across calls, and some pools gate each other: breath waits on effort, effort cuts
 * breath off, and grunts wait on the throw scream.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace ScaryHouse
{
    public static class SoundEffects 
    {
        /// <summary>
        /// For most pools each index holds the instance played last, because the play methods
        /// advance it before playing; footStepIndex and doorCreakIndex instead hold the next one to
        /// play.
        /// </summary>
        private static int breathIndex = 0;
        private static int gruntIndex = 0;
        private static int throwScreamIndex = 0;
        private static int playerImpactIndex = 0;
        private static int effortIndex = 0;
        private static int footStepIndex = 0;
        private static int footDragIndex = 0;
        private static int doorCreakIndex = 0;
        private static int doorFiddleIndexPlayer = 0;
        private static int doorClosePlayerIndex = 0;
        private static int doorSlamIndexPlayer = 0;
        private static int doorAttemptIndex = 0;
        private static int doorBangIndex = 0;
        private static int doorFiddleIndexEnemy = 0;
        private static int doorCloseEnemyIndex = 0;
        private static int doorSlamIndexEnemy = 0;
        private static int jumpIndex = 0;
        private static int enemyBreathIndex = 0;
        private static int suspenseIndex = 0;
        private static int searchIndex = 0;
        private static int enemySeenIndex = 0;
        private static int splatIndex = 0;
        private static int fleshIndex = 0;
        /// <summary>
        /// Flips on every footstep, so consecutive steps alternate between a lowered and a raised
        /// pitch.
        /// </summary>
        private static bool stepLeft;
        /// <summary>
        /// Single public instances are played and stopped directly by callers; of the arrays, only
        /// enemyBreath and doorCreaks are public.
        /// </summary>
        public static SoundEffectInstance collectableFound;
        private static SoundEffectInstance[] breath;
        private static SoundEffectInstance[] grunts;
        private static SoundEffectInstance[] efforts;
        private static SoundEffectInstance[] playerImpact;
        private static SoundEffectInstance[] footSteps;
        private static SoundEffectInstance[] playerClothes;
        private static SoundEffectInstance[] throwScream;
        public static SoundEffectInstance torchOnOff;
        public static SoundEffectInstance keyPickUp;
        public static SoundEffectInstance[] enemyBreath;
        private static SoundEffectInstance[] suspense;
        private static SoundEffectInstance[] jump;
        private static SoundEffectInstance[] search;
        private static SoundEffectInstance[] enemyScream;
        private static SoundEffectInstance[] enemySeen;
        private static SoundEffectInstance[] splat;
        private static SoundEffectInstance[] flesh;
        public static SoundEffectInstance chainsaw;
        public static SoundEffectInstance scream;
        public static SoundEffectInstance sadEnd;
        public static SoundEffectInstance[] doorCreaks;
        private static SoundEffectInstance[] doorFiddleEnemy;
        private static SoundEffectInstance[] doorFiddlePlayer;
        private static SoundEffectInstance[] doorCloseEnemy;
        private static SoundEffectInstance[] doorClosePlayer;
        private static SoundEffectInstance[] doorSlamEnemy;
        private static SoundEffectInstance[] doorSlamPlayer;
        private static SoundEffectInstance[] doorBang;
        private static SoundEffectInstance[] doorAttempt;
        public static SoundEffectInstance distort;
        public static SoundEffectInstance shriek;
        private static SoundEffectInstance cToEnemySuspense;
        public static SoundEffectInstance heartBeat;

        private static SoundEffectInstance[] horrorChillBreath;

        /// <summary>
        /// Asset names are a base name plus 1..Length, so each array size must match the number of
        /// numbered assets. Volume and looping set here persist, because each pool keeps the same
        /// instances for the whole run.
        /// </summary>
        public static void loadContent(ContentManager Content) 
        {
            collectableFound = Content.Load<SoundEffect>("SoundEffects/collectableFound").CreateInstance();
            breath = new SoundEffectInstance[2];
            for (int c = 0; c < breath.Length; c++)
            {
                breath[c] = Content.Load<SoundEffect>("SoundEffects/breath" + (c + 1)).CreateInstance();
            }
            efforts = new SoundEffectInstance[4];
            for (int c = 0; c < efforts.Length; c++)
            {
                efforts[c] = Content.Load<SoundEffect>("SoundEffects/effort" + (c + 1)).CreateInstance();
            }
            grunts = new SoundEffectInstance[4];
            for (int c = 0; c < grunts.Length; c++)
            {
                grunts[c] = Content.Load<SoundEffect>("SoundEffects/grunt" + (c + 1)).CreateInstance();
            }
            playerImpact = new SoundEffectInstance[2];
            for (int c = 0; c < playerImpact.Length; c++)
            {
                playerImpact[c] = Content.Load<SoundEffect>("SoundEffects/impact" + (c + 1)).CreateInstance();
            }
            playerClothes = new SoundEffectInstance[2];
            for (int c = 0; c < playerClothes.Length; c++)
            {
                playerClothes[c] = Content.Load<SoundEffect>("SoundEffects/clothes" + (c + 1)).CreateInstance();
            }
            throwScream = new SoundEffectInstance[1];
            for (int c = 0; c < throwScream.Length; c++)
            {
                throwScream[c] = Content.Load<SoundEffect>("SoundEffects/throwScream" + (c + 1)).CreateInstance();
            }
            footSteps = new SoundEffectInstance[5];
            for (int c = 0; c < footSteps.Length; c++)
            {
                footSteps[c] = Content.Load<SoundEffect>("SoundEffects/footstep" + (c + 1)).CreateInstance();
                footSteps[c].Volume = 0.25f;
            }
            doorCreaks = new SoundEffectInstance[4];
            for (int c = 0; c < doorCreaks.Length; c++)
            {
                doorCreaks[c] = Content.Load<SoundEffect>("SoundEffects/doorCreak" + (c + 1)).CreateInstance();
            }
            // Player and enemy get separate instances of the same doorFiddle, doorClose and
            // doorSlam assets, so both can sound at once and each side's state checks and stops
            // touch only its own copy.
            doorFiddleEnemy = new SoundEffectInstance[4];
            doorFiddlePlayer = new SoundEffectInstance[4];
            for (int c = 0; c < doorFiddleEnemy.Length; c++)
            {
                doorFiddleEnemy[c] =
                    Content.Load<SoundEffect>("SoundEffects/doorFiddle" + (c + 1)).CreateInstance();
                doorFiddlePlayer[c] =
                    Content.Load<SoundEffect>("SoundEffects/doorFiddle" + (c + 1)).CreateInstance();
            }
            doorClosePlayer = new SoundEffectInstance[4];
            doorCloseEnemy = new SoundEffectInstance[4];
            for (int c = 0; c < doorClosePlayer.Length; c++)
            {
                doorClosePlayer[c] = Content.Load<SoundEffect>("SoundEffects/doorClose" + (c + 1)).CreateInstance();
                doorCloseEnemy[c] = Content.Load<SoundEffect>("SoundEffects/doorClose" + (c + 1)).CreateInstance();
            }
            doorSlamPlayer = new SoundEffectInstance[4];
            doorSlamEnemy = new SoundEffectInstance[4];
            for (int c = 0; c < doorSlamPlayer.Length; c++)
            {
                doorSlamPlayer[c] = Content.Load<SoundEffect>("SoundEffects/doorSlam" + (c + 1)).CreateInstance();
                doorSlamEnemy[c] = Content.Load<SoundEffect>("SoundEffects/doorSlam" + (c + 1)).CreateInstance();
            }
            doorBang = new SoundEffectInstance[1];
            for (int c = 0; c < doorBang.Length; c++)
            {
                doorBang[c] =
                    Content.Load<SoundEffect>("SoundEffects/doorBang" + (c + 1)).CreateInstance();
            }
            doorAttempt = new SoundEffectInstance[1];
            for (int c = 0; c < doorAttempt.Length; c++)
            {
                doorAttempt[c] =
                    Content.Load<SoundEffect>("SoundEffects/doorAttempt" + (c + 1)).CreateInstance();
            }
            torchOnOff = Content.Load<SoundEffect>("SoundEffects/torchOnOff").CreateInstance();
            keyPickUp = Content.Load<SoundEffect>("SoundEffects/keyPickUp").CreateInstance();
            horrorChillBreath = new SoundEffectInstance[2];
            for (int c = 0; c < horrorChillBreath.Length; c++)
            {
                horrorChillBreath[c] = Content.Load<SoundEffect>("SoundEffects/horrorChillBreath" + (c + 1)).CreateInstance();
                horrorChillBreath[c].Volume = 0.25f;
            }
            enemyBreath = new SoundEffectInstance[2];
            for (int c = 0; c < enemyBreath.Length; c++)
            {
                enemyBreath[c] = Content.Load<SoundEffect>("SoundEffects/mask-breathing-sound" + (c + 1)).CreateInstance();
                // The enemy breath loops until paused or stopped; its volume and pan are then
                // driven through enemyBreathVol and enemyBreathPan.
                enemyBreath[c].IsLooped = true;
            }
            jump = new SoundEffectInstance[1];
            for (int c = 0; c < jump.Length; c++)
            {
                jump[c] = Content.Load<SoundEffect>("SoundEffects/jump" + (c + 1)).CreateInstance();
                jump[c].IsLooped = false;
            }
            suspense = new SoundEffectInstance[1];
            for (int c = 0; c < suspense.Length; c++)
            {
                suspense[c] = Content.Load<SoundEffect>("SoundEffects/suspense" + (c + 1)).CreateInstance();
                suspense[c].IsLooped = false;
            }
            search = new SoundEffectInstance[9];
            for (int c = 0; c < search.Length; c++)
            {
                search[c] = Content.Load<SoundEffect>("SoundEffects/search" + (c + 1)).CreateInstance();
                search[c].IsLooped = false;
            }
            enemyScream = new SoundEffectInstance[2];
            for (int c = 0; c < enemyScream.Length; c++)
            {
                enemyScream[c] = Content.Load<SoundEffect>("SoundEffects/monsterScream" + (c + 1)).CreateInstance();
                enemyScream[c].IsLooped = false;
            }
            enemySeen = new SoundEffectInstance[2];
            for (int c = 0; c < enemySeen.Length; c++)
            {
                enemySeen[c] = Content.Load<SoundEffect>("SoundEffects/enemySeen" + (c + 1)).CreateInstance();
                enemySeen[c].IsLooped = false;
            }
            splat = new SoundEffectInstance[6];
            for (int c = 0; c < splat.Length; c++)
            {
                splat[c] =
                    Content.Load<SoundEffect>("SoundEffects/splat" + (c + 1)).CreateInstance();
            }
            flesh = new SoundEffectInstance[2];
            for (int c = 0; c < flesh.Length; c++)
            {
                flesh[c] =
                    Content.Load<SoundEffect>("SoundEffects/flesh" + (c + 1)).CreateInstance();
            }
            chainsaw = Content.Load<SoundEffect>("SoundEffects/chainsaw").CreateInstance();
            scream = Content.Load<SoundEffect>("SoundEffects/scream").CreateInstance();
            sadEnd = Content.Load<SoundEffect>("SoundEffects/sadEnd").CreateInstance();
            distort = Content.Load<SoundEffect>("SoundEffects/distort1").CreateInstance();
            // distort, shriek and the suspense bed loop; distort's volume is later set from
            // Game1.intensity by updateDistort.
            distort.IsLooped = true;
            shriek = Content.Load<SoundEffect>("SoundEffects/shrieking").CreateInstance();
            shriek.IsLooped = true;
            heartBeat = Content.Load<SoundEffect>("SoundEffects/heartBeat").CreateInstance();
            cToEnemySuspense = Content.Load<SoundEffect>("SoundEffects/cToESuspense").CreateInstance();
            cToEnemySuspense.IsLooped = true;
        }
        /// <summary>
        /// Starts the next breath only when neither the current breath nor the current effort is
        /// playing, and returns whether it started one. Volume is clamped to 0..1, and Next(-1, 2)
        /// yields -1, 0 or 1, so pitch is -0.1, 0 or 0.1.
        /// </summary>
        public static bool playBreath(float vol) 
        {
            if (breath[breathIndex].State != SoundState.Playing && efforts[effortIndex].State != SoundState.Playing)
            {
                breathIndex++;
                breathIndex %= breath.Length;
                breath[breathIndex].Volume = MathHelper.Clamp(vol,0f,1f);
                breath[breathIndex].Pitch = Game1.random.Next(-1,2)/10f;
                breath[breathIndex].Play();
                return true;
            }
                else
            return false;
        }
        /// <summary>
        /// Efforts take priority over breathing: the current breath is stopped before the next of
        /// the four efforts plays, with pitch from -0.2 to 0.2.
        /// </summary>
        public static void playEffort() 
        {
            if (efforts[effortIndex].State != SoundState.Playing)
            {
                breath[breathIndex].Stop();
                effortIndex++;
                effortIndex %= efforts.Length;
                efforts[effortIndex].Pitch = Game1.random.Next(-2, 3) / 10f;
                efforts[effortIndex].Play();
            }
        }
        public static void playGrunt() 
        {
            // Skips the grunt while a grunt or the throw scream is still playing, so a grunt never
            // starts over a throw scream.
            if (grunts[gruntIndex].State != SoundState.Playing&&throwScream[throwScreamIndex].State!=SoundState.Playing)
            {
                gruntIndex++;
                gruntIndex %= grunts.Length;
                grunts[gruntIndex].Pitch = Game1.random.Next(-2, 3) / 10f;
                grunts[gruntIndex].Play();
            }
        }
        /// <summary>
        /// Not gated on state, so it always advances and plays. Next(-3, 1) yields -3..0, so pitch
        /// runs from -0.3 to 0 and is never raised.
        /// </summary>
        public static void playImpact() 
        {
            playerImpactIndex++;
            playerImpactIndex %= playerImpact.Length;
            playerImpact[playerImpactIndex].Pitch = Game1.random.Next(-3, 1) / 10f;
            playerImpact[playerImpactIndex].Play();
        }
        public static void playThrowScream() 
        {
            if (throwScream[throwScreamIndex].State != SoundState.Playing)
            {
                throwScreamIndex++;
                throwScreamIndex %= throwScream.Length;
                throwScream[throwScreamIndex].Pitch = Game1.random.Next(-2, 3) / 10f;
                throwScream[throwScreamIndex].Play();
            }
        }
        /// <summary>
        /// The caller picks the clip directly; with two clothes assets the valid indexes are 0 and
        /// 1, and anything else throws IndexOutOfRangeException.
        /// </summary>
        public static void playClothes(int index)
        {
            playerClothes[index].Pitch = Game1.random.Next(-2, 3) / 10f;
            playerClothes[index].Play();       
        }
        public static void playFootStep() 
        {
            // When stepLeft is true, Next(-10, 0) gives -10..-1, so pitch runs -1.0 to -0.1; when
            // false it gives 1..10, so 0.1 to 1.0. No step plays at pitch 0.
            footSteps[footStepIndex].Pitch = stepLeft ? Game1.random.Next(-10, 0) / 10f : Game1.random.Next(1, 11) / 10f;
            footSteps[footStepIndex].Play();
            // Unlike the other pools, the index advances after playing and there is no busy check,
            // so the index always points at the next footstep.
            footStepIndex++;
            footStepIndex %= footSteps.Length;
            stepLeft = !stepLeft;
        }
        /// <summary>
        /// Wraps the index first, plays that creak and returns its position through the
        /// post-increment, so the caller gets the index into the public doorCreaks array of the
        /// instance just started. E.g. with the field at 3 it plays and returns 3, leaves 4, and
        /// the next call wraps to 0.
        /// </summary>
        public static int playDoorCreak() 
        {
            doorCreakIndex %= doorCreaks.Length;
            doorCreaks[doorCreakIndex].Pitch = Game1.random.Next(-5, 6) / 10f;
            doorCreaks[doorCreakIndex].Play();
            return doorCreakIndex++;
        }
        public static void playDoorFiddlePlayer(float vol) 
        {
            // Here the gate is State == Stopped, so a paused instance also counts as busy, unlike
            // the != Playing checks above.
            if (doorFiddlePlayer[doorFiddleIndexPlayer].State == SoundState.Stopped)
            {
                doorFiddleIndexPlayer++;
                doorFiddleIndexPlayer %= doorFiddlePlayer.Length;
                doorFiddlePlayer[doorFiddleIndexPlayer].Pitch = Game1.random.Next(-5, 6) / 10f;
                doorFiddlePlayer[doorFiddleIndexPlayer].Play();
            }
            // Volume is applied on every call, even when no new clip started, so repeated calls
            // keep adjusting the fiddle already in progress.
            doorFiddlePlayer[doorFiddleIndexPlayer].Volume = MathHelper.Clamp(vol,0f,1f);
        }
        /// <summary>
        /// Stops only the instance at the current index, which is the one the last play call
        /// started.
        /// </summary>
        public static void stopDoorFiddlePlayer() 
        {
            doorFiddlePlayer[doorFiddleIndexPlayer].Stop();
        }
        public static void playDoorFiddleEnemy(float vol)
        {
            if (doorFiddleEnemy[doorFiddleIndexEnemy].State == SoundState.Stopped)
            {
                doorFiddleIndexEnemy++;
                doorFiddleIndexEnemy %= doorFiddleEnemy.Length;
                doorFiddleEnemy[doorFiddleIndexEnemy].Pitch = Game1.random.Next(-5, 6) / 10f;
                doorFiddleEnemy[doorFiddleIndexEnemy].Play();
            }
            doorFiddleEnemy[doorFiddleIndexEnemy].Volume = MathHelper.Clamp(vol, 0f, 1f);
        }
        public static void stopDoorFiddleEnemy() 
        {
            doorFiddleEnemy[doorFiddleIndexEnemy].Stop();
        }
        /// <summary>
        /// Unlike the fiddle, close and slam set volume only when a new clip starts; calls made
        /// while one is still sounding change nothing.
        /// </summary>
        public static void playDoorClosePlayer(float vol)
        {
            if (doorClosePlayer[doorClosePlayerIndex].State == SoundState.Stopped)
            {
                doorClosePlayerIndex++;
                doorClosePlayerIndex %= doorClosePlayer.Length;
                doorClosePlayer[doorClosePlayerIndex].Pitch = Game1.random.Next(-5, 6) / 10f;
                doorClosePlayer[doorClosePlayerIndex].Play();
                doorClosePlayer[doorClosePlayerIndex].Volume = MathHelper.Clamp(vol, 0f, 1f);
            }
        }
        public static void playDoorCloseEnemy(float vol)
        {
            if (doorCloseEnemy[doorCloseEnemyIndex].State == SoundState.Stopped)
            {
                doorCloseEnemyIndex++;
                doorCloseEnemyIndex %= doorCloseEnemy.Length;
                doorCloseEnemy[doorCloseEnemyIndex].Pitch = Game1.random.Next(-5, 6) / 10f;
                doorCloseEnemy[doorCloseEnemyIndex].Play();
                doorCloseEnemy[doorCloseEnemyIndex].Volume = MathHelper.Clamp(vol, 0f, 1f);
            }
        }
        public static void playDoorSlamPlayer(float vol) 
        {
            if (doorSlamPlayer[doorSlamIndexPlayer].State == SoundState.Stopped)
            {
                doorSlamIndexPlayer++;
                doorSlamIndexPlayer %= doorSlamPlayer.Length;
                doorSlamPlayer[doorSlamIndexPlayer].Pitch = Game1.random.Next(-5, 6) / 10f;
                doorSlamPlayer[doorSlamIndexPlayer].Play();
                doorSlamPlayer[doorSlamIndexPlayer].Volume = MathHelper.Clamp(vol, 0f, 1f);
            }
        }
        public static void playDoorSlamEnemy(float vol) 
        {
            if (doorSlamEnemy[doorSlamIndexEnemy].State == SoundState.Stopped)
            {
                doorSlamIndexEnemy++;
                doorSlamIndexEnemy %= doorSlamEnemy.Length;
                doorSlamEnemy[doorSlamIndexEnemy].Pitch = Game1.random.Next(-5, 6) / 10f;
                doorSlamEnemy[doorSlamIndexEnemy].Play();
                doorSlamEnemy[doorSlamIndexEnemy].Volume = MathHelper.Clamp(vol, 0f, 1f);
            }
        }
        /// <summary>
        /// There is only one bang asset, so the index stays 0 and this restarts the same clip once
        /// it has stopped. It returns true when it started the bang and false while the bang is
        /// still playing or paused; pitch is -0.1, 0 or 0.1.
        /// </summary>
        public static bool playDoorBang(float vol) 
        {
            if (doorBang[doorBangIndex].State == SoundState.Stopped)
            {
                doorBangIndex++;
                doorBangIndex %= doorBang.Length;
                doorBang[doorBangIndex].Pitch = Game1.random.Next(-1,2)/10f;
                doorBang[doorBangIndex].Play();
                doorBang[doorBangIndex].Volume = MathHelper.Clamp(vol, 0f, 1f);
                return true;
            }
            else
                return false;
        }
        public static void playDoorAttempt()
        {
            if (doorAttempt[doorAttemptIndex].State == SoundState.Stopped)
            {
                doorAttemptIndex++;
                doorAttemptIndex %= doorAttempt.Length;
                // Next(0, 10) yields 0..9, so the attempt plays at pitch 0 to 0.9 and is never
                // lowered.
                doorAttempt[doorAttemptIndex].Pitch = Game1.random.Next(0,10)/10f;
                doorAttempt[doorAttemptIndex].Play();
            }
        }
        /// <summary>
        /// jump and suspense hold one instance each and leave pitch at its default, so these only
        /// replay the same clip once it has stopped.
        /// </summary>
        public static void playJump()
        {
            if (jump[jumpIndex].State == SoundState.Stopped)
            {
                jumpIndex++;
                jumpIndex %= jump.Length;
                jump[jumpIndex].Play();
            }
        }
        public static void playEnemySeen() 
        {
            if (enemySeen[enemySeenIndex].State == SoundState.Stopped)
            {
                enemySeenIndex++;
                enemySeenIndex %= enemySeen.Length;
                enemySeen[enemySeenIndex].Pitch = Game1.random.Next(-2, 3) / 10f;
                enemySeen[enemySeenIndex].Play();
            }
        }
        public static void playSuspense()
        {
            if (suspense[suspenseIndex].State == SoundState.Stopped)
            {
                suspenseIndex++;
                suspenseIndex %= suspense.Length;
                suspense[suspenseIndex].Play();
            }
        }
        public static void playSearching() 
        {
            // Cycles through the nine search clips with pitch from -0.5 to 0.5; stopSearching cuts
            // off whichever one is current.
            if (search[searchIndex].State != SoundState.Playing)
            {
                searchIndex++;
                searchIndex %= search.Length;
                search[searchIndex].Pitch = Game1.random.Next(-5, 6) / 10f;
                search[searchIndex].Play();
            }
        }
        public static void stopSearching() 
        {
            search[searchIndex].Stop();
        }
        /// <summary>
        /// The caller chooses which of the two screams plays. The volume is passed through
        /// unclamped and set before Play, and a scream that is still sounding or paused is left
        /// alone.
        /// </summary>
        public static void playEnemyScream(int index,float vol) 
        {
            if (enemyScream[index].State == SoundState.Stopped)
            {
                enemyScream[index].Volume = vol;
                enemyScream[index].Play();
            }
        }
        public static void playHorrorChillBreath()
        {
            // Picks one of the two clips at random with no busy check; Next's upper bound is
            // exclusive, so index 0 or 1 can come up.
            horrorChillBreath[Game1.random.Next(0,horrorChillBreath.Length)].Play();
        }
        /// <summary>
        /// Records the chosen loop so later volume and pan calls target it, and stops every enemy
        /// breath first so only one loop sounds at a time.
        /// </summary>
        public static void playEnemyBreath(int index) 
        {
            enemyBreathIndex = index;
            for (int c=0;c<enemyBreath.Length;c++)
            {
                enemyBreath[c].Stop();
            }
            enemyBreath[enemyBreathIndex].Play();
        }
        /// <summary>
        /// Pauses rather than stops, so the loops keep their position.
        /// </summary>
        public static void stopEnemyBreath()
        {
            for (int c = 0; c < enemyBreath.Length; c++)
            {
                enemyBreath[c].Pause();
            }
        }
        public static void enemyBreathVol(float vol) 
        {
            // A NaN volume becomes 0 before assignment; other values pass through unclamped.
            if (float.IsNaN(vol)) vol = 0f;
            enemyBreath[enemyBreathIndex].Volume = vol;
        }
        public static void enemyBreathPan(float pan) 
        {
            // Pans whichever loop playEnemyBreath last selected; the value is not clamped here.
            enemyBreath[enemyBreathIndex].Pan = pan;
        }
        public static void playSplat() 
        {
            // Splat and flesh advance the index before the state check, so when the next instance
            // is still playing the call is skipped but the index still moves on.
            splatIndex++;
            splatIndex %= splat.Length;
            if (splat[splatIndex].State == SoundState.Stopped)
            {
                splat[splatIndex].Pitch = Game1.random.Next(-5,6)/10f;
                splat[splatIndex].Play();
            }
        }
        public static void playFlesh()
        {
            fleshIndex++;
            fleshIndex %= flesh.Length;
            if (flesh[fleshIndex].State == SoundState.Stopped)
            {
                flesh[fleshIndex].Pitch = Game1.random.Next(-5, 6) / 10f;
                flesh[fleshIndex].Play();
            }
        }
        /// <summary>
        /// Stops every flesh instance, not just the current one.
        /// </summary>
        public static void stopFlesh()
        {
            for(int c=0;c<flesh.Length;c++)
            {
                flesh[c].Stop();
            }
        }
        public static void updateDistort() 
        {
            // The square root raises low intensities: 0.25 gives volume 0.5 and 0.04 gives 0.2.
            // The result is not clamped, so intensity outside 0..1 goes straight to Volume.
            distort.Volume =(float)Math.Sqrt(Game1.intensity);
        }
        public static void startCToESuspense() 
        {
            // Starts at the lowest pitch and silent, so updateCToESuspense can ramp both up from
            // there.
            cToEnemySuspense.Pitch = -1;
            cToEnemySuspense.Volume = 0;
            cToEnemySuspense.Play();
        }
        public static void updateCToESuspense() 
        {
            // Pitch is clamped to 0..1, so the first update lifts it from -1 straight to 0; after
            // that it rises 0.001 per call and reaches 1 about 1000 calls later.
            if (cToEnemySuspense.Pitch < 1)
            {
                cToEnemySuspense.Pitch = MathHelper.Clamp(cToEnemySuspense.Pitch + 0.001f, 0f, 1f);
            }
            if (cToEnemySuspense.Volume < 1)
            {
                // Volume climbs 0.05 per call and is full after 20 calls from the starting 0.
                cToEnemySuspense.Volume = MathHelper.Clamp(cToEnemySuspense.Volume + 0.05f, 0f, 1f);
            }
        }
        public static void stopCToESuspense() 
        {
            cToEnemySuspense.Stop();
        }
    }
}
