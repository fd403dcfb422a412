//马达启动自检：各相短暂导通，检查反电动势
#if	FAN_TEST_ENABLE == _ENABLE
void	FAN_Test (void)
{
	byte	Phase = 0;
	while (Phase < 6)
	{
		COMMUTATE	Phase;
		.delay		100;
		if (!ZCP_Flag)
		{
			FanProtectBit = 1;
			.delay	FAN_TEST_RESET_TIME * 1000;
			return;
		}
		Phase++;
	}
	ALL_OFF;
}
#endif
