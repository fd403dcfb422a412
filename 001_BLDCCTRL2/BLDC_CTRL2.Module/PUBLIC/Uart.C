//软件UART输出，9600 8N1，A为要送出的字节
void	UART_Send (void)
{
	byte	cnt = 8;
	UART_Out = 0;
	.delay	(SYS_FREQ * 1000000 / 9600) - 4;
	do
	{
		sr	A;
		if (CF)	UART_Out = 1;
		else	UART_Out = 0;
		.delay	(SYS_FREQ * 1000000 / 9600) - 6;
	} while (--cnt);
	UART_Out = 1;
	.delay	(SYS_FREQ * 1000000 / 9600);
}
