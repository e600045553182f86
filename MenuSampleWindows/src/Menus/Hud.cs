/*
 * Draws the in-game heads-up display: health, health packs, ammunition, day, zombies remaining, a
 * trial-mode purchase prompt, a crosshair and a hit marker. The constructor creates each label and
 * image at a fixed fraction of the viewport size and adds them to the screen. LoadContent then
 * registers the same elements with the content catalogue and moves the value labels next to their
 * captions using measured widths. SetHud copies player, weapon and level state into the elements
 * each time it is called. SwapWeaponUpdate, subscribed to the player's swap event, reloads the gun
 * icon.
 */
using System;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Input;
using Indiefreaks.Xna.Rendering.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace Menu_Sample_Windows.Menus
{
    public sealed class Hud : Screen, IContentHost
    {
        #region UI Elements

        private Color crosshairColor = Color.White;
        private Player _player;

        int _xCentre;
        int _yCentre;
        Label _moneyAmountSmall;
        Label _moneyAmountBig;
        Label _moneyLabel;
        int _moneyLocation;
        int _moneySpacer;
        Label _healthPackAmount;
        Image _healthPackImage;

        Label _healthNumber;
        Label _healthLabel;

        Label _zombiesRemainingLabel;
        Label _zombiesRemainingNumber;

        Label _dayLabel;
        Label _dayNumber;

        Label _trialBuyOption;

        Image _crossHair;

        Image _circleCrossHairLeft;
        Image _circleCrossHairRight;
        Image _circleCrossHairUp;
        Image _circleCrossHairDown;
        Image _hitMarker;

        Image _gunImage;
        Label _ammoLabel;
        Label _ammoClipAmmo;
        Label _ammoCarryAmmo;

        /// <summary>
        /// Pixel gap between a caption and its value, and between the ammunition labels.
        /// </summary>
        int _spacer = 14;
        string _hudFont = "Fonts/Tahoma";
        

        /// <summary>
        /// The viewport size is read once, when the HUD is created, so later resolution changes do
        /// not move the elements.
        /// </summary>
        int screenWidth = Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width;
        int screenHeight = Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Height;
        #endregion

        #region Intitialization
        private readonly MyMenuButton _dummy;

        #region Constructor
        public Hud(int speed, PlayerInput playerInput, Player player)
            : base(true, true, playerInput)
        {
            // Positions are fractions of the viewport; on a 1280x720 screen this prompt sits at X
            // 320, Y 612.
            _trialBuyOption = new Label(_hudFont, "Press The Back Button To Buy Game") { X = (int)(screenWidth * 0.25f), Y = (int)(screenHeight * 0.85f) };

            // Trial state is set here and again on every SetHud call, so the prompt hides on the
            // next refresh after the game is bought.
            if (Guide.IsTrialMode)
            {
                _trialBuyOption.IsVisible = true;
            }
            else
            {
                _trialBuyOption.IsVisible = false;
            }

            // Money uses two labels at the same spot: one for the lower three digits, and one for
            // the thousands part that SetMoney shows and shifts only for amounts above 999.
            _moneyAmountSmall = new Label(_hudFont, MenuSampleApplication.NUMBERS[0]) { X = (int)(screenWidth * 0.1f), Y = (int)(screenHeight * 0.1f) };
            _moneyAmountBig = new Label(_hudFont, MenuSampleApplication.NUMBERS[8]) { X = _moneyAmountSmall.X, Y = _moneyAmountSmall.Y, IsVisible = false};
            _healthPackImage = new Image("Textures/healthPack")
                {
                    IsVisible = true,
                    Color = new Color(255, 255, 255, 128),
                    Scale = new Vector2(64f, 32f),
                    X = (int)(screenWidth * 0.11f),
                    Y = (int)(screenHeight * 0.12f)
                };
            // The count sits 55 pixels right of the health pack icon and 4 pixels higher.
            _healthPackAmount = new Label(_hudFont, "0"){X = _healthPackImage.X + 55, Y = _healthPackImage.Y - 4};

            _zombiesRemainingLabel = new Label(_hudFont, "Zombies Remaining: ") { X = (int)(screenWidth * 0.58f), Y = (int)(screenHeight * 0.1f)};
            // Value labels start on top of their captions; LoadContent moves them right by the
            // caption width.
            _zombiesRemainingNumber = new Label(_hudFont, "0") { X = _zombiesRemainingLabel.X, Y = _zombiesRemainingLabel.Y };

            _dayLabel = new Label(_hudFont, "Day: ") { X = (int)(screenWidth * 0.58f), Y = (int)(screenHeight * 0.15f) };
            _dayNumber = new Label(_hudFont, "0") { X = _dayLabel.X, Y = _dayLabel.Y };

            _healthLabel = new Label(_hudFont, "Health: ") { X = (int)(screenWidth * 0.12f), Y = (int)(screenHeight * 0.8f) };
            _healthNumber = new Label(_hudFont, "100") { X = _healthLabel.X + _spacer, Y = _healthLabel.Y };

            // This button is placed at X -1000, off the left edge of the screen.
            _dummy = new MyMenuButton("_") { X = -1000, Y = 0 };
            _player = player;
            // The HUD subscribes to the player's swap event so that the gun icon changes when the
            // weapon does.
            _player._swapEvent += new EventHandler(SwapWeaponUpdate);

            // A 2x2 dot at the screen centre, shown instead of the four arcs when the spread is
            // small.
            _crossHair = new Image("Textures/1pixel")
                         {
                             X = (int)(screenWidth * 0.5f) - 1,
                             Y = (int)(screenHeight * 0.5f) - 1,
                             IsVisible = true,
                             Color = new Color(255, 255, 255, 170),
                             Scale = new Vector2(2f, 2f)
                         };
            
            _xCentre = (int)(screenWidth * 0.5f);
            _yCentre = (int)(screenHeight * 0.5f);

            // The four arc pieces start 4 pixels from the centre; SetHud repositions them from the
            // weapon's hip-fire radius on each call.
            Vector2 crosshairScale = new Vector2(16f, 16f);
            _circleCrossHairLeft = new Image("HudElements/CrossHairPartHorizontalLeft")
                         {
                             IsVisible = true,
                             Color = crosshairColor,
                             Scale = crosshairScale,
                             X = (int)(screenWidth * 0.5f) - (int)crosshairScale.X - 4,
                             Y = (int)(screenHeight * 0.5f) - ((int)crosshairScale.Y / 2)
                         };

            _circleCrossHairRight = new Image("HudElements/CrossHairPartHorizontalRight")
            {
                IsVisible = true,
                Color = crosshairColor,
                Scale = crosshairScale,
                X = (int)(screenWidth * 0.5f) + 4,
                Y = (int)(screenHeight * 0.5f) - ((int)crosshairScale.Y / 2)
            };

            _circleCrossHairDown = new Image("HudElements/CrossHairPartHorizontalLower")
            {
                IsVisible = true,
                Color = crosshairColor,
                Scale = crosshairScale,
                X = (int)(screenWidth * 0.5f) - ((int)crosshairScale.X / 2),
                Y = (int)(screenHeight * 0.5f) - (int)crosshairScale.Y - 4
            };

            _circleCrossHairUp = new Image("HudElements/CrossHairPartHorizontalUpper")
            {
                IsVisible = true,
                Color = crosshairColor,
                Scale = crosshairScale,
                X = (int)(screenWidth * 0.5f) - ((int)crosshairScale.X / 2),
                Y = (int)(screenHeight * 0.5f) + 4
            };

            // The 24-pixel hit marker is centred by subtracting half its size from the screen
            // centre.
            _hitMarker = new Image("HudElements/HitMarker")
            {
                IsVisible = true,
                Color = crosshairColor,
                Scale = new Vector2(24f, 24f),
                X = (int)(screenWidth * 0.5f) - (24/2),
                Y = (int)(screenHeight * 0.5f) - (24/2)
            };

            _gunImage = new Image("HudElements/hud_icon")
                  {
                      IsVisible = true,
                      Color = new Color(255, 255, 255, 128),
                      Scale = new Vector2(128f, 64f),
                      X = (int)(screenWidth * 0.65f),
                      Y = (int)(screenHeight * 0.8f)
                  };

            // Ammo reads as clip / carry. On a 1280-wide screen the clip count is at X 985, the
            // slash at 999 and the carry count at 1013, before LoadContent adds the clip label's
            // width to the last two.
            _ammoClipAmmo = new Label(_hudFont, "1") { X = (int)(screenWidth * 0.77f), Y = (int)(screenHeight * 0.8f) };
            _ammoLabel = new Label(_hudFont, "/") { X = _ammoClipAmmo.X + _spacer, Y = (int)(screenHeight * 0.8f) };
            _ammoCarryAmmo = new Label(_hudFont, "30") { X = _ammoLabel.X + _spacer, Y = (int)(screenHeight * 0.8f) };

            // The elements added here are the same ones registered with the catalogue in
            // LoadContent.
            Add(_trialBuyOption);
            Add(_zombiesRemainingLabel);
            Add(_zombiesRemainingNumber);
            Add(_dayLabel);
            Add(_dayNumber);
            Add(_healthLabel);
            Add(_healthNumber);
            Add(_dummy); 
            Add(_crossHair);
            Add(_circleCrossHairLeft);
            Add(_circleCrossHairRight);
            Add(_circleCrossHairUp);
            Add(_circleCrossHairDown);
            Add(_hitMarker);
            Add(_gunImage);
            Add(_ammoLabel);
            Add(_ammoCarryAmmo);
            Add(_ammoClipAmmo);
            Add(_healthPackAmount);
            Add(_healthPackImage);

        }
        #endregion

        #endregion

        #region Update
        public override void HandleInput(PlayerInput input, GameTime gameTime)
        {
            base.HandleInput(input, gameTime);
        }

        public void SetHud(int levelTextIndex, bool displayLevelText, int zombiesRemaining, bool displayHitmarker)
        {
            if (Guide.IsTrialMode)
            {
                _trialBuyOption.IsVisible = true;
            }
            else
            {
                _trialBuyOption.IsVisible = false;
            }

            // Each count is shown by indexing the NUMBERS table, so health, clip and carry ammo,
            // health packs, zombies alive and the level number must lie in 0..999.
            _healthNumber.Text = MenuSampleApplication.NUMBERS[_player._health];

            _ammoClipAmmo.Text = MenuSampleApplication.NUMBERS[_player._currentWeaponObject._weaponData._currentClipAmmo];
            _ammoCarryAmmo.Text = MenuSampleApplication.NUMBERS[_player._currentWeaponObject._weaponData._currentCarryAmmo];

            _healthPackAmount.Text = MenuSampleApplication.NUMBERS[_player._healthPacks];

            // A negative zombies-alive count is skipped, and the last value shown stays.
            if (Zombie.zombiesAlive > -1)
            {
               _zombiesRemainingNumber.Text = MenuSampleApplication.NUMBERS[Zombie.zombiesAlive];
            }

            _dayNumber.Text = MenuSampleApplication.NUMBERS[GameMainState._levelNumber];

            // Example on a 1280x720 screen with 16-pixel arcs and r = 20: left X = 640 - 16 - 20 =
            // 604, right X = 661, up Y = 360 - 16 - 20 = 324, down Y = 381. The gap around the
            // centre grows with the radius.
            int r = (int)Weapon._hipFireRadius;

            _circleCrossHairLeft.X = (screenWidth / 2) - (int)_circleCrossHairLeft.Scale.X - r;
            _circleCrossHairRight.X = (screenWidth / 2) + 1 + r;

            _circleCrossHairUp.Y = (screenHeight / 2) - (int)_circleCrossHairUp.Scale.Y - r;
            _circleCrossHairDown.Y = (screenHeight / 2) + 1 + r;

            // Above a radius of 10 pixels the four arcs replace the centre dot; at 10 or less only
            // the dot is shown.
            bool b = r > 10;

            _circleCrossHairLeft.IsVisible = b;
            _circleCrossHairRight.IsVisible = b;
            _circleCrossHairUp.IsVisible = b;
            _circleCrossHairDown.IsVisible = b;
            _crossHair.IsVisible = !b;

            // Visibility follows the player's hit-marker flag.
            _hitMarker.IsVisible = _player._hitmarkerDisplay;
        }

        private void SetMoney(int money)
        {
            // Amounts above 999999 are clamped and the clamped value is written back to the
            // player, so at most six digits are shown.
            if (money > 999999)
            {
                money = 999999;
                _player._playerMoney = money;
            }

            if (money > 999)
            {
                _moneyAmountBig.IsVisible = true;
                _moneyAmountBig.X = _moneyLocation;

                // The amount is split into thousands and remainder, e.g. 12345 gives 12 and 345,
                // and 5007 gives 5 and 7.
                int bigdigit = money / 1000;
                int smalldigit = money % 1000;

                _moneyAmountBig.Text = MenuSampleApplication.NUMBERS[bigdigit];

                // A remainder below 100 is padded to three digits, so 5007 shows as 5 and 007.
                if (smalldigit > 99)
                {
                    _moneyAmountSmall.Text = MenuSampleApplication.NUMBERS[smalldigit];
                }
                else
                {
                    _moneyAmountSmall.Text = MenuSampleApplication.ZERONUMBERS[smalldigit];
                }

                // The lower group moves right by one _moneySpacer per digit of the thousands part;
                // 12 has two digits, so 12345 puts it at _moneyLocation + 2 * _moneySpacer.
                if (bigdigit < 10)
                {
                    _moneyAmountSmall.X = _moneyLocation + _moneySpacer;
                }
                else if (bigdigit < 100)
                {
                    _moneyAmountSmall.X = _moneyLocation + (2 * _moneySpacer);
                }
                else
                {
                    _moneyAmountSmall.X = _moneyLocation + (3 * _moneySpacer);
                }

            }
            else
            {
                // Up to 999 only the lower label is shown, at the base position and without
                // padding.
                _moneyAmountBig.IsVisible = false;
                _moneyAmountSmall.X = _moneyLocation;
                _moneyAmountSmall.Text = MenuSampleApplication.NUMBERS[money];
            }
        }


        private void SwapWeaponUpdate(object sender, EventArgs e)
        {
            // Loads the current weapon's HUD icon into the gun image through a ref to the weapon's
            // field, then invalidates the image.
            _gunImage.TryLoadTexture(ref _player._currentWeaponObject._hudIcon);
            _gunImage.Invalidate();
        } 
        #endregion

        #region IContentHost Members

        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
            catalogue.Add(_trialBuyOption);
            catalogue.Add(_zombiesRemainingLabel);
            catalogue.Add(_zombiesRemainingNumber);
            catalogue.Add(_dayLabel);
            catalogue.Add(_dayNumber);
            catalogue.Add(_healthLabel);
            catalogue.Add(_healthNumber);
            catalogue.Add(_dummy);
            catalogue.Add(_crossHair);
            catalogue.Add(_circleCrossHairLeft);
            catalogue.Add(_circleCrossHairRight);
            catalogue.Add(_circleCrossHairUp);
            catalogue.Add(_circleCrossHairDown);
            catalogue.Add(_hitMarker);
            catalogue.Add(_gunImage);
            catalogue.Add(_ammoLabel);
            catalogue.Add(_ammoClipAmmo);
            catalogue.Add(_ammoCarryAmmo);
            catalogue.Add(_healthPackImage);
            catalogue.Add(_healthPackAmount);

            // Widths are read after the catalogue has taken the labels. Day and zombie values sit
            // 1 pixel after their captions, and health sits _spacer pixels after its caption.
            _dayNumber.X = _dayLabel.X + _dayLabel.Width + 1;
            _zombiesRemainingNumber.X = _zombiesRemainingLabel.X + _zombiesRemainingLabel.Width + 1;
            _healthNumber.X = _healthLabel.X + _healthLabel.Width + _spacer;
            // The slash and carry count keep their constructor offsets, and both shift right by
            // the clip count's current width.
            _ammoLabel.X = _ammoLabel.X + _ammoClipAmmo.Width;
            _ammoCarryAmmo.X = _ammoCarryAmmo.X + _ammoClipAmmo.Width;
        }

        public void UnloadContent(IContentCatalogue catalogue) { }

        #endregion
    }
}
